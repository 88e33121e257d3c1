/*
 * A dockable window that exists once, built when the class is first used and reached through
 * Instance; closing it only hides it, so it can be shown again.
 */
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET
{
    public class WysiwygForm : DockContent
    {
        private static readonly WysiwygForm _instance = new WysiwygForm();

        private WysiwygForm()
        {
            InitializeComponent();
            HideOnClose = true;
        }

        public static WysiwygForm Instance
        {
            get { return _instance; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WysiwygForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "WysiwygForm";
            this.Text = "Content";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
