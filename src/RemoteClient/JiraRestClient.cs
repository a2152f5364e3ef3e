/*
 * Talks to the tracker's REST API over HTTP. The connection test creates it with the address typed
 * in the login dialog and Basic authorization; the create-issue window creates it for the "auth"
 * API and opens a session with the login from the settings store.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace outlook2jira.RemoteClient
{
    public class JiraRestClient : IJiraRemoteClient
    {
        private readonly bool basicAuth;
        private readonly string jiraUrl;
        private readonly string api;

        public JiraRestClient(bool basicAuth, string jiraUrl)
        {
            this.basicAuth = basicAuth;
            this.jiraUrl = jiraUrl;
            this.api = "api/2";
        }

        /// <summary>
        /// A client for the REST API named api, such as "auth", at the stored address.
        /// </summary>
        public JiraRestClient(string api)
        {
            this.jiraUrl = StorageItemHandler.Instance.getJiraUrl();
            this.api = api + "/1";
        }

        public JiraUser GetUser(string user, string password, string url)
        {
            return Get<JiraUser>(url, "user?username=" + Uri.EscapeDataString(user), user, password);
        }

        public ServerInfo GetServerInfo(string user, string password, string url)
        {
            return Get<ServerInfo>(url, "serverInfo", user, password);
        }

        /// <summary>
        /// Posts the stored login to the session resource and returns the cookies that the server sets.
        /// </summary>
        public JiraSession GetJiraSession()
        {
            StorageItemHandler store = StorageItemHandler.Instance;
            HttpWebRequest request = CreateRequest(jiraUrl, "session");
            request.Method = "POST";
            request.ContentType = "application/json";
            request.CookieContainer = new CookieContainer();
            byte[] body = Encoding.UTF8.GetBytes("{\"username\":" + JsonString(store.getJiraUsername())
                + ",\"password\":" + JsonString(store.getJiraPassword()) + "}");
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            JiraSession session = new JiraSession();
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                foreach (Cookie cookie in response.Cookies)
                {
                    session.cookies[cookie.Name] = cookie.Value;
                }
            }
            return session;
        }

        private T Get<T>(string url, string resource, string user, string password)
        {
            HttpWebRequest request = CreateRequest(url, resource);
            if (basicAuth)
            {
                request.Headers[HttpRequestHeader.Authorization] = "Basic "
                    + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(response.GetResponseStream());
            }
        }

        private HttpWebRequest CreateRequest(string url, string resource)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + "/rest/" + api + "/" + resource);
            request.Accept = "application/json";
            return request;
        }

        private static string JsonString(string value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(string)).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
