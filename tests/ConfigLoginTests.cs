/*
 * Drives the login dialog through its named controls, after seeding the shared settings store with
 * Fixture.Store. The tests check that the dialog opens filled from the store, the gray address
 * placeholder, and the connection test against the stub tracker. Message boxes are captured as
 * "caption: text" while a timer closes them. They also check that Save writes the settings file
 * and Cancel leaves it untouched, reading the file back with Fixture.Reload.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace outlook2jira.Tests
{
    [TestFixture]
    public class ConfigLoginTests
    {
        /// <summary>
        /// The values must be in the store before the dialog is created, since the first test
        /// expects them in the fields at once. Show is needed because a control's Visible reads
        /// false while its form is hidden, which the visibility assertions would otherwise get
        /// wrong.
        /// </summary>
        private ConfigLogin OpenLogin(string url, string user, string password, string version, string type)
        {
            Fixture.Store(url, user, password, version, type);
            ConfigLogin login = new ConfigLogin();
            login.Show();
            return login;
        }

        /// <summary>
        /// Fixture.Find throws unless exactly one control of that name exists anywhere in the form.
        /// </summary>
        private static string Text(Form form, string name)
        {
            return Fixture.Find<Control>(form, name).Text;
        }

        [Test]
        public void OpensFilledFromTheStore()
        {
            using (ConfigLogin login = OpenLogin("http://tracker", "bob", "pw", "9.1", "Cloud"))
            {
                Assert.AreEqual("http://tracker", Text(login, "textBoxJiraUrl"));
                Assert.AreEqual("bob", Text(login, "textBoxUsername"));
                Assert.AreEqual("pw", Text(login, "textBoxPassword"));
                Assert.AreEqual("9.1", Text(login, "labelServerVersionDyn"));
                Assert.AreEqual("Cloud", Text(login, "labelDeploymentTypeDyn"));
                Assert.IsTrue(Fixture.Find<Label>(login, "labelServerVersionDyn").Visible);
                Assert.IsFalse(Fixture.Find<Button>(login, "buttonSave").Enabled);
            }
        }

        [Test]
        public void EmptyStoreShowsPlaceholderAndHidesVersion()
        {
            using (ConfigLogin login = OpenLogin("", "", "", "", ""))
            {
                TextBox url = Fixture.Find<TextBox>(login, "textBoxJiraUrl");
                // An empty stored address shows this gray sample address rather than an empty box.
                Assert.AreEqual("https://jira.server.com:8080", url.Text);
                Assert.AreEqual(Color.Gray, url.ForeColor);
                Assert.IsFalse(Fixture.Find<Label>(login, "labelServerVersion").Visible);
                Assert.IsFalse(Fixture.Find<Label>(login, "labelDeploymentTypeDyn").Visible);
                // The first edit clears the gray placeholder and enables Save.
                url.Text = "http://typed";
                Assert.AreEqual("", url.Text);
                Assert.AreEqual(Color.Black, url.ForeColor);
                Assert.IsTrue(Fixture.Find<Button>(login, "buttonSave").Enabled);
            }
        }

        [Test]
        public void TestConnectionShowsServerAndUser()
        {
            using (ConfigLogin login = OpenLogin(Fixture.Url, "alice", "secret", "", ""))
            {
                // The expected line is the caption "Test connection" joined to a text built from
                // the display name and e-mail that the stub was given for alice.
                var boxes = Fixture.ClosingMessageBoxes(Fixture.Find<Button>(login, "button_testConnection").PerformClick);
                CollectionAssert.AreEqual(new[] { "Test connection: Logged in as Alice Example (alice@example.org)." }, boxes);
                // These values come from the stub's fixed serverInfo reply.
                Assert.AreEqual("9.12.0", Text(login, "labelServerVersionDyn"));
                Assert.AreEqual("Server", Text(login, "labelDeploymentTypeDyn"));
                Assert.IsTrue(Fixture.Find<Label>(login, "labelDeploymentType").Visible);
                Assert.IsTrue(Fixture.Find<Button>(login, "buttonSave").Enabled);
            }
        }

        [Test]
        public void TestConnectionReportsRefusalAndIgnoresEmptyUser()
        {
            // The stub answers 401 because the Basic authorization carries the wrong password for
            // alice.
            using (ConfigLogin login = OpenLogin(Fixture.Url, "alice", "wrong", "", ""))
            {
                Button test = Fixture.Find<Button>(login, "button_testConnection");
                var boxes = Fixture.ClosingMessageBoxes(test.PerformClick);
                Assert.AreEqual(1, boxes.Count);
                StringAssert.StartsWith("Error: Login of user alice failed: ", boxes[0]);
                StringAssert.Contains("401", boxes[0]);
                Assert.IsFalse(Fixture.Find<Label>(login, "labelServerVersionDyn").Visible);

                Fixture.Find<TextBox>(login, "textBoxUsername").Text = "";
                // With an empty user name, the click is expected to show no message box at all.
                CollectionAssert.IsEmpty(Fixture.ClosingMessageBoxes(test.PerformClick));
            }
        }

        [Test]
        public void SaveStoresTheFieldsAndCancelDoesNot()
        {
            // The version and type are seeded with no connection test; the later asserts expect
            // Save to keep them as they are.
            using (ConfigLogin login = OpenLogin("http://old", "", "", "9.12.0", "Server"))
            {
                Fixture.Find<TextBox>(login, "textBoxJiraUrl").Text = "http://saved/";
                Fixture.Find<TextBox>(login, "textBoxUsername").Text = "carol";
                Fixture.Find<TextBox>(login, "textBoxPassword").Text = "pw2";
                Fixture.Find<Button>(login, "buttonSave").PerformClick();
                Assert.IsFalse(login.Visible);
            }
            // Reload builds a new instance from the file through the private constructor, so these
            // asserts check what was written rather than the singleton in memory.
            StorageItemHandler saved = Fixture.Reload();
            Assert.AreEqual("http://saved", saved.getJiraUrl());
            Assert.AreEqual("carol", saved.getJiraUsername());
            Assert.AreEqual("pw2", saved.getJiraPassword());
            Assert.AreEqual("9.12.0", saved.getJiraVersion());
            Assert.AreEqual("Server", saved.getJiraDeploymentType());

            string file = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                "outlook2jira", "settings.xml");
            // The file is compared before and after Cancel to show that Cancel writes nothing.
            string before = File.ReadAllText(file);
            using (ConfigLogin login = OpenLogin("http://saved", "carol", "pw2", "9.12.0", "Server"))
            {
                Fixture.Find<TextBox>(login, "textBoxUsername").Text = "dave";
                Fixture.Find<Button>(login, "buttonCancel").PerformClick();
                Assert.IsFalse(login.Visible);
            }
            Assert.AreEqual(before, File.ReadAllText(file));

            // The gray placeholder is not stored as the address.
            using (ConfigLogin login = OpenLogin("", "", "", "", ""))
            {
                // Only the user name is edited, so the address box still holds the placeholder
                // when Save is clicked.
                Fixture.Find<TextBox>(login, "textBoxUsername").Text = "erin";
                Fixture.Find<Button>(login, "buttonSave").PerformClick();
            }
            Assert.AreEqual("", Fixture.Reload().getJiraUrl());
        }
    }
}
