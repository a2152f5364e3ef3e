using System;
using System.Windows.Forms;
using outlook2jira.RemoteClient;

namespace outlook2jira
{
    public static class Program
    {
        /// <summary>
        /// No argument or "login" opens the login dialog;
        /// "create PROJECTID ISSUETYPEID SUMMARY DESCRIPTION [assign]" opens the create-issue window.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            if (args.Length >= 5 && args[0] == "create")
            {
                IssueFields fields = new IssueFields() { Summary = args[3], Description = args[4] };
                Application.Run(new CreateIssueDialog(args[1], args[2], fields, args.Length > 5 && args[5] == "assign"));
            }
            else
            {
                Application.Run(new ConfigLogin());
            }
        }
    }
}
