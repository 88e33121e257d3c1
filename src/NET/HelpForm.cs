/*
 * An empty docked Help window with one instance reached through Instance. Closing it only hides
 * it, so it can be shown again.
 */
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET
{
    public class HelpForm : DockContent
    {
        private static readonly HelpForm _instance = new HelpForm();

        private HelpForm()
        {
            InitializeComponent();
            HideOnClose = true;
        }

        public static HelpForm Instance
        {
            get { return _instance; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HelpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "HelpForm";
            this.Text = "Help";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
