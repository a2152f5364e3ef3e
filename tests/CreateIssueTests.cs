/*
 * Runs the create command end to end through Program.Main against the stub tracker, with a timer
 * reporting a key on the browser's behalf. It also checks that the REST client opens a session
 * with the stored login and is refused with a wrong password.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using outlook2jira.RemoteClient;

namespace outlook2jira.Tests
{
    [TestFixture]
    public class CreateIssueTests
    {
        [TestCase("Server")]
        [TestCase("Cloud")]
        public void CreateCommandOpensBrowserAndPrintsReportedKey(string deploymentType)
        {
            Fixture.Store(Fixture.Url, "alice", "secret", "9.12.0", deploymentType);
            CreateIssueBrowser browser = null;
            Timer timer = new Timer() { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                if (browser != null)
                {
                    return;
                }
                // A browser window with an owner was opened by the dialog's Shown handler with the
                // dialog as owner. Reporting the key through that owner prints it and closes the
                // dialog, which ends Application.Run.
                browser = Application.OpenForms.OfType<CreateIssueBrowser>().FirstOrDefault(form => form.Owner != null);
                if (browser != null)
                {
                    timer.Stop();
                    ((CreateIssueDialog)browser.Owner).IssueHasBeenCreatedByBrowser("P10-1");
                }
            };
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                timer.Start();
                Program.Main(new[] { "create", "10", "3", "Summary", "Description", "assign" });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.IsNotNull(browser);
            Assert.AreEqual("P10-1" + Environment.NewLine, output.ToString());
        }

        [Test]
        public void SessionCookiesComeFromTheStoredLogin()
        {
            Fixture.Store(Fixture.Url, "alice", "secret", "9.12.0", "Cloud");
            var cookies = new JiraRestClient("auth").GetJiraSession().cookies;
            // The stub's session id is a Guid in "N" format, 32 hex digits.
            Assert.AreEqual(32, cookies["JSESSIONID"].Length);

            StorageItemHandler.Instance.setJiraPassword("wrong");
            // The refused login surfaces as the exception thrown by GetResponse, whose message
            // carries the 401 status.
            StringAssert.Contains("401", Assert.Catch(() => new JiraRestClient("auth").GetJiraSession()).Message);
        }
    }
}
