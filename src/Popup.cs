using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Window for a page that the create-issue page opens in a new window; its browser control
    /// fills it.
    /// </summary>
    public class Popup : Form
    {
        public WebBrowser WebBrowser1 = new WebBrowser() { Dock = DockStyle.Fill };

        public Popup()
        {
            this.Controls.Add(this.WebBrowser1);
        }
    }
}
