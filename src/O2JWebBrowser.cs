namespace outlook2jira
{
    /// <summary>
    /// The browser control that CreateIssueBrowser hosts.
    /// </summary>
    public class O2JWebBrowser : System.Windows.Forms.WebBrowser
    {
    }
}
