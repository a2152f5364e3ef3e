/*
 * Stand-in for the issue tracker server, which is outside code and can't be had here. It listens on
 * 127.0.0.1 at the given port and knows the users given at start as "name:password:Display
 * Name:e-mail". It checks Basic authorization (or its session cookie), answers 401 on a wrong login,
 * serves the user and serverInfo REST resources as JSON, opens sessions with a cookie, and serves a
 * create-issue form whose submit creates an issue and redirects to /browse/KEY.
 * Start: mono TrackerStub.exe PORT USER...
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

/// <summary>
/// Answers one request at a time under a lock and keeps users, sessions and issues only in memory,
/// so stopping the process forgets every session and issue. Unlike the real tracker, its session
/// cookies never expire, and a submitted create form keeps only its summary, dropping the
/// description and the assignee.
/// </summary>
public class TrackerStub
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, string[]> users = new Dictionary<string, string[]>();
    private readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
    private readonly Dictionary<string, string> issues = new Dictionary<string, string>();

    public static void Main(string[] args)
    {
        new TrackerStub(int.Parse(args[0]), args.Skip(1)).Start();
        Console.WriteLine("Tracker stub listening on http://127.0.0.1:" + args[0]);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public TrackerStub(int port, IEnumerable<string> userSpecs)
    {
        foreach (string spec in userSpecs)
        {
            string[] parts = spec.Split(':');
            users[parts[0]] = parts;
        }
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Start()
    {
        listener.Start();
        listener.BeginGetContext(OnRequest, null);
    }

    public void Stop()
    {
        listener.Close();
    }

    private void OnRequest(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
            listener.BeginGetContext(OnRequest, null);
        }
        catch (ObjectDisposedException)
        {
            return;
        }
        catch (HttpListenerException)
        {
            return;
        }
        lock (this)
        {
            try
            {
                Handle(context.Request, context.Response);
            }
            catch (Exception ex)
            {
                Reply(context.Response, 500, "text/plain", ex.Message);
            }
        }
    }

    private void Handle(HttpListenerRequest request, HttpListenerResponse response)
    {
        string path = request.Url.AbsolutePath;
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        if (path == "/rest/auth/1/session" && request.HttpMethod == "POST")
        {
            string name = JsonValue(body, "username");
            if (!CheckLogin(name, JsonValue(body, "password")))
            {
                Reply(response, 401, "application/json", "{\"errorMessages\":[\"Login failed\"]}");
                return;
            }
            string id = Guid.NewGuid().ToString("N");
            sessions[id] = name;
            response.Headers.Add("Set-Cookie", "JSESSIONID=" + id + "; Path=/");
            Reply(response, 200, "application/json", "{\"session\":{\"name\":\"JSESSIONID\",\"value\":\"" + id + "\"}}");
            return;
        }
        if (LoggedInUser(request) == null)
        {
            response.Headers.Add("WWW-Authenticate", "Basic realm=\"tracker\"");
            Reply(response, 401, "application/json", "{\"errorMessages\":[\"Login failed\"]}");
            return;
        }
        string[] user;
        if (path == "/rest/api/2/user" && users.TryGetValue(request.QueryString["username"] ?? "", out user))
        {
            Reply(response, 200, "application/json", "{\"name\":" + Json(user[0]) + ",\"displayName\":" + Json(user[2])
                + ",\"emailAddress\":" + Json(user[3]) + "}");
        }
        else if (path == "/rest/api/2/serverInfo")
        {
            // The server info is a fixed reply here, unlike the real tracker, which reports its
            // own version and deployment type.
            Reply(response, 200, "application/json", "{\"version\":\"9.12.0\",\"deploymentType\":\"Server\"}");
        }
        else if (path == "/secure/CreateIssue.jspa" && request.HttpMethod == "GET")
        {
            Reply(response, 200, "text/html", "<html><body><form method=\"post\" action=\"/secure/CreateIssue.jspa?pid="
                + HttpUtility.UrlEncode(request.QueryString["pid"]) + "\">"
                + "<input id=\"summary\" name=\"summary\"><textarea id=\"description\" name=\"description\"></textarea>"
                + "<input id=\"assignee\" name=\"assignee\"><input type=\"submit\" value=\"Create\"></form></body></html>");
        }
        else if (path == "/secure/CreateIssue.jspa" && request.HttpMethod == "POST")
        {
            // A key is "P", the pid query value and a count of issues across all projects, so pid
            // 10 after one earlier issue anywhere gives P10-2. The real tracker uses the project's
            // own key instead.
            string key = "P" + request.QueryString["pid"] + "-" + (issues.Count + 1);
            issues[key] = HttpUtility.ParseQueryString(body)["summary"];
            response.Redirect("/browse/" + key);
            Reply(response, 302, "text/plain", "");
        }
        else if (path.StartsWith("/browse/") && issues.ContainsKey(path.Substring(8)))
        {
            Reply(response, 200, "text/html", "<html><body><h1>" + path.Substring(8) + "</h1><p>"
                + HttpUtility.HtmlEncode(issues[path.Substring(8)]) + "</p></body></html>");
        }
        else
        {
            Reply(response, 404, "application/json", "{\"errorMessages\":[\"Not found\"]}");
        }
    }

    private bool CheckLogin(string name, string password)
    {
        string[] user;
        return name != null && users.TryGetValue(name, out user) && user[1] == password;
    }

    /// <summary>
    /// The user of a valid Basic authorization or session cookie, else null.
    /// </summary>
    private string LoggedInUser(HttpListenerRequest request)
    {
        string session;
        Cookie cookie = request.Cookies["JSESSIONID"];
        if (cookie != null && sessions.TryGetValue(cookie.Value, out session))
        {
            return session;
        }
        string header = request.Headers["Authorization"] ?? "";
        if (!header.StartsWith("Basic "))
        {
            return null;
        }
        string login = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
        int colon = login.IndexOf(':');
        return colon >= 0 && CheckLogin(login.Substring(0, colon), login.Substring(colon + 1)) ? login.Substring(0, colon) : null;
    }

    private static string JsonValue(string json, string name)
    {
        Match match = Regex.Match(json, "\"" + name + "\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"");
        return match.Success ? Regex.Unescape(match.Groups[1].Value) : null;
    }

    private static string Json(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value, true);
    }

    private static void Reply(HttpListenerResponse response, int status, string type, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        response.StatusCode = status;
        response.ContentType = type + "; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }
}
