using System;
using System.Windows.Forms;
using outlook2jira.RemoteClient;

namespace outlook2jira
{
    /// <summary>
    /// Owns the create-issue browser window: opens it once shown, and prints the key of the issue
    /// that the browser reports, then closes.
    /// </summary>
    public class CreateIssueDialog : Form
    {
        public CreateIssueDialog(string projectId, string issueTypeId, IssueFields fields, bool assignToUser)
        {
            this.Text = "Create issue";
            this.Shown += (sender, e) => new CreateIssueBrowser(projectId, issueTypeId, fields, assignToUser).Show(this);
        }

        public void IssueHasBeenCreatedByBrowser(string issueKey)
        {
            Console.WriteLine(issueKey);
            this.Close();
        }
    }
}
