/*
 * Lets the user enter the tracker address, user name and password, check them against the server,
 * and store them in the shared settings store. The constructor fills the fields from the store,
 * hides the version labels when no version is stored yet, and puts a gray placeholder into an
 * empty address box. A connection test asks the server for the user and its server info, shows the
 * version and deployment type, and enables Save. Save writes the fields and the label texts back
 * to the store in one go, then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NLog;
using outlook2jira.RemoteClient;
using System.Resources;
using System.Reflection;
namespace outlook2jira
{
    /// <summary>
    /// This classes renders the window that lets the user enter its Jira Login. This is some kind of a wizard, 
    /// so provide the necessary information in fields, then press test connection. If the test fails, the user
    /// may correct entered information or simply close the window.
    /// </summary>
    public partial class ConfigLogin : Form
    {
        /// <summary>
        /// Supplies the localized title and message patterns for the error and success boxes of the
        /// connection test.
        /// </summary>
        private ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Shared settings store: the constructor reads from it, and Save writes to it and persists
        /// it.
        /// </summary>
        private StorageItemHandler userProperties = StorageItemHandler.Instance;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private O2JUtils utils = new O2JUtils();
        private bool debug;
        private const String placeholderUrl = "https://jira.server.com:8080";

        public ConfigLogin()
        {
            debug = this.userProperties.isDebug();
            InitializeComponent();
            // No stored version means no test has succeeded and been saved yet, so the version and
            // deployment labels stay hidden until a test succeeds.
            if (String.IsNullOrEmpty(this.userProperties.getJiraVersion()))
            {
                this.labelServerVersion.Visible = false;
                this.labelServerVersionDyn.Visible = false;
                this.labelDeploymentType.Visible = false;
                this.labelDeploymentTypeDyn.Visible = false;
            }
            // Initialize input fields with values already stored in LocalStorage.
            this.textBoxJiraUrl.Text = this.userProperties.getJiraUrl();
            this.textBoxUsername.Text = this.userProperties.getJiraUsername();
            this.textBoxPassword.Text = this.userProperties.getJiraPassword();
            this.labelServerVersionDyn.Text = this.userProperties.getJiraVersion();
            this.labelDeploymentTypeDyn.Text = this.userProperties.getJiraDeploymentType();
            // Gray text is the marker of the placeholder; the click and text-changed handlers and
            // Save check ForeColor.
            if (String.IsNullOrEmpty(this.textBoxJiraUrl.Text)) {
                this.textBoxJiraUrl.ForeColor = Color.Gray;
                this.textBoxJiraUrl.Text = placeholderUrl;
            }
            this.textBoxJiraUrl.Select(this.textBoxJiraUrl.TextLength, 0);
            // Attached only after the text is set, because the handler clears gray text and would
            // wipe the placeholder while the form is being built.
            this.textBoxJiraUrl.TextChanged += new System.EventHandler(this.textBoxJiraUrl_TextChanged);
            // Comes last because setting the user name and password above fires
            // inputControls_TextChanged, which enables Save.
            this.buttonSave.Enabled = false;

        }

        /// <summary>
        /// Method triggered, when user presses test connection button. It tries to receive  user information
        /// from Jira, and if successful, reports the Jira Version on Foot. If not succesful, it reports
        /// a message, containing the error.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_testConnection_Click(object sender, EventArgs e)
        {
            // With an empty user name the button does nothing and shows no message.
            if (!String.IsNullOrEmpty(this.textBoxUsername.Text))
            {
                JiraUser testUser = null;
                try
                {
                    // The client and both calls use the address typed in the box, not the stored
                    // one, so unsaved edits can be tested.
                    IJiraRemoteClient client = new JiraRestClient(true, this.textBoxJiraUrl.Text);
                    testUser = client.GetUser(this.textBoxUsername.Text, this.textBoxPassword.Text, this.textBoxJiraUrl.Text);
                    ServerInfo serverInfo = client.GetServerInfo(this.textBoxUsername.Text, this.textBoxPassword.Text, this.textBoxJiraUrl.Text);
                    this.labelServerVersionDyn.Text = serverInfo.Version;
                    // An empty deployment type is shown as "Server"; this label text is what Save
                    // stores and what the create-issue window compares with "Cloud".
                    if (!String.IsNullOrEmpty(serverInfo.DeploymentType))
                    {
                        this.labelDeploymentTypeDyn.Text = serverInfo.DeploymentType;
                    }
                    else
                    {
                        this.labelDeploymentTypeDyn.Text = "Server";
                    }
                    this.labelServerVersion.Visible = true;
                    this.labelServerVersionDyn.Visible = true;
                    this.labelDeploymentType.Visible = true;
                    this.labelDeploymentTypeDyn.Visible = true;
                    this.buttonSave.Enabled = true;
                }
                catch (Exception ex)
                {
                    // Any exception from either call lands here, and its message is shown together
                    // with the user name.
                    System.Windows.Forms.MessageBox.Show(string.Format(this.resMan.GetString("loginFailed"), this.textBoxUsername.Text, ex.Message),
                        this.resMan.GetString("error"), System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Hand);
                    testUser = null;
                }
                // testUser is cleared on any failure, so the success box follows only when both
                // calls succeeded.
                if (testUser != null)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(resMan.GetString("loginSuccessful"), testUser.DisplayName, testUser.EmailAddress),
                        this.resMan.GetString("testConnection"), System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Asterisk);

                }
            }
        }

        /// <summary>
        /// Save the field contents to LocalStorage.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The gray placeholder is no address and is stored as empty. Removes one trailing
            // slash, so "x/" is stored as "x" (but "x//" becomes "x/"); paths such as
            // "/secure/..." are later appended directly to the stored address.
            String jiraUrl = this.textBoxJiraUrl.ForeColor == Color.Gray ? "" : this.textBoxJiraUrl.Text;
            if (jiraUrl!="" && jiraUrl.EndsWith("/")) {
                jiraUrl = jiraUrl.Remove(jiraUrl.Length - 1, 1);
            }
            this.userProperties.setJiraUrl(jiraUrl);
            this.userProperties.setJiraUsername(this.textBoxUsername.Text);
            this.userProperties.setJiraPassword(this.textBoxPassword.Text);
            // The version and type come from the labels, so they are either the last test result
            // or the values loaded from the store.
            this.userProperties.setJiraVersion(this.labelServerVersionDyn.Text);
            this.userProperties.setJiraDeploymentType(this.labelDeploymentTypeDyn.Text);
            // The setters above only change the store in memory; this call persists all five
            // values together.
            this.userProperties.saveStorageItem();
            this.closeWindow();
        }

        /// <summary>
        /// When content of one of the inputs change, button "save" should become enabled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputControls_TextChanged(object sender, EventArgs e)
        {
            // Any edit enables Save, even if no new test has been run.
            this.buttonSave.Enabled = true;
        }

        /// <summary>
        /// Close window without saving.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.closeWindow();
        }

        /// <summary>
        /// Mainly needed to close the window after SAVE was pressed, but also closes it after "CANCEL" was pressed.
        /// </summary>
        private void closeWindow()
        {
            this.Close();
        }

        /// <summary>
        /// Deletes the gray content of the text box, when user clicks inside.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxJiraUrl_Click(object sender, EventArgs e)
        {
            // Clears only placeholder text; once the color is black, later clicks keep what the
            // user typed.
            if (this.textBoxJiraUrl.ForeColor == Color.Gray) {
                this.textBoxJiraUrl.Clear();
                this.textBoxJiraUrl.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// This is necessary, because otherwise the SAVE button would remain disabled until the user presses
        /// on any other point of the dialog. But the grey placeholder should also not enable the SAVE button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxJiraUrl_TextChanged(object sender, EventArgs e)
        {
            // A key typed into the placeholder lands after it, where the constructor puts the
            // caret; it is kept when the click logic removes the placeholder. Then enables Save
            // like the other inputs.
            String typed = this.textBoxJiraUrl.ForeColor == Color.Gray && this.textBoxJiraUrl.Text.StartsWith(placeholderUrl)
                ? this.textBoxJiraUrl.Text.Substring(placeholderUrl.Length) : "";
            this.textBoxJiraUrl_Click(sender,e);
            if (typed != "") {
                this.textBoxJiraUrl.AppendText(typed);
            }
            this.inputControls_TextChanged(sender,e);
        }
    }
}
