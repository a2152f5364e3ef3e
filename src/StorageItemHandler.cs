/*
 * Shared settings store of the add-in. Instance loads the settings file from the user's application
 * data folder once; the setters change the values in memory, and saveStorageItem writes them all
 * back to that file. A missing file or value reads as an empty string, a missing flag as false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace outlook2jira
{
    public class StorageItemHandler
    {
        private static StorageItemHandler instance;
        private readonly string storageFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "outlook2jira", "settings.xml");
        private readonly Dictionary<String, String> items = new Dictionary<String, String>();

        private StorageItemHandler()
        {
            if (File.Exists(storageFile))
            {
                foreach (XElement item in XDocument.Load(storageFile).Root.Elements())
                {
                    items[item.Name.LocalName] = item.Value;
                }
            }
        }

        public static StorageItemHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StorageItemHandler();
                }
                return instance;
            }
        }

        private String get(String key)
        {
            String value;
            return items.TryGetValue(key, out value) ? value : "";
        }

        public bool isDebug() { return get("debug").Equals("true", StringComparison.OrdinalIgnoreCase); }
        public bool isLogging() { return get("logging").Equals("true", StringComparison.OrdinalIgnoreCase); }
        public String getJiraUrl() { return get("jiraUrl"); }
        public void setJiraUrl(String value) { items["jiraUrl"] = value; }
        public String getJiraUsername() { return get("jiraUsername"); }
        public void setJiraUsername(String value) { items["jiraUsername"] = value; }
        public String getJiraPassword() { return get("jiraPassword"); }
        public void setJiraPassword(String value) { items["jiraPassword"] = value; }
        public String getJiraVersion() { return get("jiraVersion"); }
        public void setJiraVersion(String value) { items["jiraVersion"] = value; }
        public String getJiraDeploymentType() { return get("jiraDeploymentType"); }
        public void setJiraDeploymentType(String value) { items["jiraDeploymentType"] = value; }

        /// <summary>
        /// Writes every value to the settings file, creating its folder when needed.
        /// </summary>
        public void saveStorageItem()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(storageFile));
            new XDocument(new XElement("settings",
                items.Select(item => new XElement(item.Key, item.Value)))).Save(storageFile);
        }
    }
}
