/*
 * A dockable window that exists once and is reached through Instance, with a web browser control
 * filling it that Xml exposes. Closing the window only hides it, and Blank empties the page by
 * loading about:blank.
 */
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET
{
    public class XmlForm : DockContent
    {
        private static readonly XmlForm _instance = new XmlForm();
        public WebBrowser webBrowser1;

        private XmlForm()
        {
            InitializeComponent();
            HideOnClose = true;
        }

        public static XmlForm Instance
        {
            get { return _instance; }
        }

        public WebBrowser Xml
        {
            get { return webBrowser1; }
        }

        public void Blank()
        {
            webBrowser1.Navigate("about:blank");
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.TabIndex = 0;
            // 
            // XmlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.webBrowser1);
            this.Name = "XmlForm";
            this.Text = "Xml";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
