/*
 * Hosts a browser control that opens the tracker's create-issue page for a project and issue type,
 * using the address and login from the shared settings store. For a "Cloud" deployment it copies
 * session cookies into the system cookie store before navigating. Otherwise it sends a Basic
 * authorization header with the request. Page-load handlers run in a chain: the first completed
 * load fills in summary, description, custom fields and assignee and hides page chrome, and later
 * loads are checked by URL. When the URL shows a created issue, the issue key goes to the owner
 * window, which must be a CreateIssueDialog, and the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using outlook2jira.RemoteClient;
using System.Resources;
using System.Reflection;

namespace outlook2jira
{
    public partial class CreateIssueBrowser : Form
    {
        private ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        private StorageItemHandler userProperties = StorageItemHandler.Instance;
        /// <summary>
        /// Allows exactly one reload of the create page when the summary or description cannot be
        /// set.
        /// </summary>
        bool tryAgainToLoadLandingPage = true;
        private string jiraUsername;
        private string jiraPassword;
        private string jiraUrl;
        private string projectId;
        private string issueTypeId;
        /// <summary>
        /// Summary, description and custom field values to copy into the page.
        /// </summary>
        private IssueFields fields;
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private bool assignToUser;
        private bool logging;
        private bool debug;

        /// <summary>
        /// The browser control shares the system internet cookie store, so cookies written here are
        /// sent when the page loads.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        /// <summary>
        /// Starts navigating at once, so every setting is read from the store before
        /// openCreateIssueDialog runs.
        /// </summary>
        public CreateIssueBrowser(string projectId, string issueTypeId, IssueFields fields, bool assignToUser)
        {
            this.logging = userProperties.isLogging();
            this.debug = userProperties.isDebug();
            this.jiraUrl = userProperties.getJiraUrl();
            this.jiraUsername = userProperties.getJiraUsername();
            this.jiraPassword = userProperties.getJiraPassword();
            this.issueTypeId = issueTypeId;
            this.projectId = projectId;
            this.fields = fields;
            this.assignToUser = assignToUser;
            InitializeComponent();
            // In debug mode the page is visible while loading; otherwise it stays hidden until the
            // form has been filled.
            if (debug){
                webBrowser1.Visible = true;
            }else{
                webBrowser1.Visible = false;
            }
            webBrowser1.WebBrowserShortcutsEnabled = false;
            webBrowser1.ScriptErrorsSuppressed = true;
          
            openCreateIssueDialog();
        }

        /// <summary>
        /// Go to to the URL for opening Jira's create issue form.
        /// </summary>
        public void openCreateIssueDialog()
        {
            // Attached before navigating so that the first completed load fills the form;
            // setSummaryAndDescription detaches itself, so a retry never leaves two subscriptions.
            webBrowser1.DocumentCompleted += setSummaryAndDescription;

            // For address "x", project "10" and issue type "3", this gives
            // "x/secure/CreateIssue.jspa?pid=10&issuetype=3".
            String url = this.jiraUrl + "/secure/CreateIssue.jspa?"
                + "pid=" + this.projectId
                + "&issuetype=" + this.issueTypeId;
            // A case-sensitive match with the type stored by the login dialog; any other value,
            // such as "Server", takes the Basic authorization path.
            if (userProperties.getJiraDeploymentType().Equals("Cloud")) {
                IJiraRemoteClient client = new JiraRestClient("auth");
                Dictionary<String, String> cookies = client.GetJiraSession().cookies;
                foreach (KeyValuePair<string, string> cookie in cookies)
                {
                    // Each cookie is written as "name=value" for the tracker address before
                    // navigating, so the page loads with that session.
                    InternetSetCookie(this.jiraUrl, null, cookie.Key + "=" + cookie.Value);
                }
                webBrowser1.Navigate(url);
            }
            else
            {
                // Builds a standard Basic header, for example user "a" with password "b" gives
                // "Authorization: Basic YTpi" followed by a line break.
                string additionalHeaders = "Authorization: Basic " +
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(this.jiraUsername + ":" +
                    this.jiraPassword)) + Environment.NewLine;

                // The fourth argument of Navigate is extra request headers; the null post data
                // makes this a GET.
                webBrowser1.Navigate(url, "", null, additionalHeaders);
            }
        } 

        public void setSummaryAndDescription(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (logging == true)
            {

                logger.Debug("setsummaryanddescription, navigating to: " + this.webBrowser1.Url.ToString());
            }
            // Detached first so that later loads do not fill the form again, apart from the one
            // retry; the end of this method attaches checkCurrentPage instead.
            this.webBrowser1.DocumentCompleted -= setSummaryAndDescription;
            try
            {
                // A missing element makes GetElementById return null, and the resulting exception
                // is caught below.
                webBrowser1.Document.GetElementById("summary").SetAttribute("value", this.fields.Summary);
                webBrowser1.Document.GetElementById("description").SetAttribute("value", this.fields.Description);
            }
            catch
            {
                // Only the first failure reloads the page and leaves the rest of this method to the
                // handler that openCreateIssueDialog attaches again for the reloaded page.
                if (tryAgainToLoadLandingPage)
                {
                    tryAgainToLoadLandingPage = false;
                    openCreateIssueDialog();
                    return;
                }
                if (logging == true)
                {

                    logger.Debug("setSummaryAndDescription: Could not set summary or description. Probably CreateIssue page could not be displayed.");
                }
            }
            // Each custom field is set by its element id; a missing id is logged and skipped, and
            // the other fields are still set.
            foreach (CustomField field in this.fields.CustomField)
            {
                try
                {
                    webBrowser1.Document.GetElementById(field.Id).SetAttribute("value", field.Value);
                }
                catch
                {
                    if (logging == true)
                    {
                        logger.Debug("setSummaryAndDescription: Could not set field with ID " + field.Id);
                    }
                }
            }

            // Both assignee ids are tried because a page may have either one; the value is the
            // stored login name.
            if (assignToUser)
            {
                if (webBrowser1.Document.GetElementById("assignee") != null)
                {
                    webBrowser1.Document.GetElementById("assignee")
                        .SetAttribute("value", this.jiraUsername);
                }
                if (webBrowser1.Document.GetElementById("assignee-field") != null)
                {
                    webBrowser1.Document.GetElementById("assignee-field")
                        .SetAttribute("value", this.jiraUsername);
                }
            }

            hideContent();
            webBrowser1.Visible = true;

            webBrowser1.ScriptErrorsSuppressed = true;
            // Attached to this document's window so that script errors on the filled page are
            // suppressed.
            webBrowser1.Document.Window.Error += Window_Error;
 
            // From now on, every completed load is judged by its URL in checkCurrentPage.
            webBrowser1.DocumentCompleted += checkCurrentPage;
        }


        /// <summary>
        /// Hide content
        /// </summary>
        private void hideContent()
        {
            // In debug mode the page keeps its full layout.
            if (!this.debug) {
                List<String> idsToRemove = new List<String>();
                idsToRemove.Add("header");
                idsToRemove.Add("footer");
                idsToRemove.Add("issue-create-cancel");
                idsToRemove.Add("navigation-app");
                foreach (String idToRemove in idsToRemove)
                {
                    HtmlElement elementById = this.webBrowser1.Document.GetElementById(idToRemove);
                    if (elementById != null)
                    {
                        elementById.Style = "display: none;";
                    }
                }
                // The browser DOM exposes the class attribute as "className"; only headers whose
                // whole class is exactly "aui-page-header" are hidden.
                foreach (HtmlElement headerElement in this.webBrowser1.Document.GetElementsByTagName("header"))
                {
                    String className = headerElement.GetAttribute("className");
                    if (!String.IsNullOrEmpty(className) && className.Equals("aui-page-header"))
                    {
                        headerElement.Style = "display:none";
                    }
                }
                List<String> classesToHide = new List<String>() { "popup-trigger", "issue-picker-popup", "help-lnk" };
                HtmlElementCollection linkElements = this.webBrowser1.Document.GetElementsByTagName("a");
                if (linkElements != null)
                {
                    foreach (HtmlElement linkElement in linkElements)
                    {
                        String className = linkElement.GetAttribute("className");
                        // Compares the whole class string, so a link with class "popup-trigger x"
                        // stays visible.
                        if (!String.IsNullOrEmpty(className) && classesToHide.Contains(className))
                        {
                            linkElement.Style = "display:none";
                        }
                    }
                }
            }

        }

        private void hideElementsByClass(HtmlDocument doc, string className) {
            foreach (HtmlElement e in doc.All) {
                if (e.GetAttribute("className") == className) {
                    e.Style = "display: none;";
                }
            }
        }


        /// <summary>
        /// User can move away from created issue. Close browser and cleanup.
        /// </summary>
        public void checkCurrentPage(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Detached each time and attached again only while the create page is shown, so at
            // most one subscription exists.
            this.webBrowser1.DocumentCompleted -= checkCurrentPage;
            if (this.logging == true)
            {
                logger.Debug("checkCurrentPage: " + this.webBrowser1.Url.ToString());
            }
            this.webBrowser1.Visible = false;
            
            // The create page loaded again, for example after the server rejects input, so the
            // chrome is hidden again and watching goes on.
            if (this.webBrowser1.Url.ToString().StartsWith(this.jiraUrl + "/secure/CreateIssue"))
            {
                if (this.logging == true)
                {
                    logger.Debug("URL starts with /secure/CreateIssue");
                }
                this.hideContent();
                this.webBrowser1.Visible = true;
                webBrowser1.DocumentCompleted += checkCurrentPage;
            }
            else if (this.webBrowser1.Url.ToString().StartsWith(this.jiraUrl + "/browse/"))
            {
                if (this.logging == true)
                {
                    logger.Debug("URL starts with /browse, close window and cleanup");
                }
                // The last path segment is the issue key, so ".../browse/ABC-12" reports "ABC-12".
                this.NotifyCreateIssueDialogAboutIssueCreation(this.webBrowser1.Url.ToString().Split('/').Last());
                this.cleanupAndClose();
            }
            else if (this.webBrowser1.Url.ToString().StartsWith(this.jiraUrl + "/i#browse/"))
            {
                if (this.logging == true)
                {
                    logger.Debug("URL starts with /i#browse, close window and cleanup");
                }
                this.NotifyCreateIssueDialogAboutIssueCreation(this.webBrowser1.Url.ToString().Split('/').Last());
                // Closing waits until the back navigation finishes, through a Navigated handler
                // that runs once.
                webBrowser1.Navigated += webBrowser1_Navigated;
                webBrowser1.GoBack();
            }
            else
            {
                if (this.logging == true)
                {
                    logger.Debug("URL is " + this.webBrowser1.Url.ToString() + ", closing window and cleanup");
                }
                // Any other page closes the window without reporting an issue.
                this.cleanupAndClose();
            }

        }

        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e) {
            // Detached first so that the handler runs only once.
            webBrowser1.Navigated -= webBrowser1_Navigated; 
            this.cleanupAndClose();
           
        }

        private void webbrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            ((System.Windows.Forms.WebBrowser)sender).Document.Window.Error += Window_Error;
        }

        /// <summary>
        /// this gets called when a JavaScript error occured. Just supress and continue (it seems to work for now).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            if (this.logging == true)
            {
                logger.Error("JavaScript error occured, supressing it and continue.");
            }
            // Marking the error handled suppresses the browser's script error dialog.
            e.Handled = true;
        }

        /// <summary>
        /// Requires that this window was shown with a CreateIssueDialog as its owner; any other or
        /// missing owner makes this call throw.
        /// </summary>
        private void NotifyCreateIssueDialogAboutIssueCreation(string issueLink)
        {
            ((CreateIssueDialog)this.Owner).IssueHasBeenCreatedByBrowser(issueLink);
        }

        private void cleanupAndClose()
        {
            // Stops any load in progress before the window is hidden and closed.
            this.webBrowser1.Stop();
            this.Hide();
            this.Close();
        }

        private void CreateIssueBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            cleanupAndClose();
        }

        private SHDocVw.WebBrowser newWindowBrowser;
        private void Web_V1_NewWindow2(ref object ppDisp, ref bool Cancel)
        {
            Popup popup_form = new Popup();
            popup_form.Show(this);
            popup_form.BringToFront();
            ppDisp = popup_form.WebBrowser1.ActiveXInstance;


        }
    }
}
