namespace outlook2jira
{
    partial class ConfigLogin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigLogin));
            this.button_testConnection = new System.Windows.Forms.Button();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelJiraUrl = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxJiraUrl = new System.Windows.Forms.TextBox();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.labelServerVersion = new System.Windows.Forms.Label();
            this.labelDeploymentType = new System.Windows.Forms.Label();
            this.labelServerVersionDyn = new System.Windows.Forms.Label();
            this.labelDeploymentTypeDyn = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_testConnection
            // 
            resources.ApplyResources(this.button_testConnection, "button_testConnection");
            this.button_testConnection.Name = "button_testConnection";
            this.button_testConnection.UseVisualStyleBackColor = true;
            this.button_testConnection.Click += new System.EventHandler(this.button_testConnection_Click);
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.TextChanged += new System.EventHandler(this.inputControls_TextChanged);
            // 
            // labelJiraUrl
            // 
            resources.ApplyResources(this.labelJiraUrl, "labelJiraUrl");
            this.labelJiraUrl.Name = "labelJiraUrl";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // textBoxJiraUrl
            // 
            resources.ApplyResources(this.textBoxJiraUrl, "textBoxJiraUrl");
            this.textBoxJiraUrl.Name = "textBoxJiraUrl";
            this.textBoxJiraUrl.Click += new System.EventHandler(this.textBoxJiraUrl_Click);
            // 
            // textBoxUsername
            // 
            resources.ApplyResources(this.textBoxUsername, "textBoxUsername");
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.TextChanged += new System.EventHandler(this.inputControls_TextChanged);
            // 
            // labelUsername
            // 
            resources.ApplyResources(this.labelUsername, "labelUsername");
            this.labelUsername.Name = "labelUsername";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // labelServerVersion
            // 
            resources.ApplyResources(this.labelServerVersion, "labelServerVersion");
            this.labelServerVersion.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelServerVersion.Name = "labelServerVersion";
            // 
            // labelDeploymentType
            // 
            resources.ApplyResources(this.labelDeploymentType, "labelDeploymentType");
            this.labelDeploymentType.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelDeploymentType.Name = "labelDeploymentType";
            // 
            // labelServerVersionDyn
            // 
            resources.ApplyResources(this.labelServerVersionDyn, "labelServerVersionDyn");
            this.labelServerVersionDyn.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelServerVersionDyn.Name = "labelServerVersionDyn";
            // 
            // labelDeploymentTypeDyn
            // 
            resources.ApplyResources(this.labelDeploymentTypeDyn, "labelDeploymentTypeDyn");
            this.labelDeploymentTypeDyn.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelDeploymentTypeDyn.Name = "labelDeploymentTypeDyn";
            // 
            // ConfigLogin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelDeploymentTypeDyn);
            this.Controls.Add(this.labelServerVersionDyn);
            this.Controls.Add(this.labelDeploymentType);
            this.Controls.Add(this.labelServerVersion);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.button_testConnection);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.labelJiraUrl);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxJiraUrl);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelUsername);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ConfigLogin";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_testConnection;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelJiraUrl;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxJiraUrl;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelServerVersion;
        private System.Windows.Forms.Label labelDeploymentType;
        private System.Windows.Forms.Label labelServerVersionDyn;
        private System.Windows.Forms.Label labelDeploymentTypeDyn;
    }
}
