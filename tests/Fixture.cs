using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace outlook2jira.Tests
{
    /// <summary>
    /// Points the settings store at a new folder and starts the stub tracker on a free port.
    /// </summary>
    [SetUpFixture]
    public class Fixture
    {
        public static string Url;
        private static TrackerStub stub;

        [OneTimeSetUp]
        public void Start()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME",
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName);
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            stub = new TrackerStub(port, new[] { "alice:secret:Alice Example:alice@example.org" });
            stub.Start();
            Url = "http://127.0.0.1:" + port;
        }

        [OneTimeTearDown]
        public void Stop()
        {
            stub.Stop();
        }

        public static void Store(string url, string user, string password, string version, string type)
        {
            StorageItemHandler store = StorageItemHandler.Instance;
            store.setJiraUrl(url);
            store.setJiraUsername(user);
            store.setJiraPassword(password);
            store.setJiraVersion(version);
            store.setJiraDeploymentType(type);
        }

        /// <summary>
        /// A fresh load of the settings file, as at a new start of the program.
        /// </summary>
        public static StorageItemHandler Reload()
        {
            return (StorageItemHandler)Activator.CreateInstance(typeof(StorageItemHandler), true);
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs action while a timer closes every message box that it opens, and returns
        /// "caption: text" of each.
        /// </summary>
        public static List<string> ClosingMessageBoxes(Action action)
        {
            List<string> boxes = new List<string>();
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    boxes.Add(box.Text + ": " + box.GetType().GetField("msgbox_text",
                        BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return boxes;
        }
    }
}
