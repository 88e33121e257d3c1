/*
 * An empty docked Preview window with one instance reached through Instance. HideOnClose hides it
 * on close rather than disposing it, so it can be shown again.
 */
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET
{
    public class PrintPreviewForm : DockContent
    {
        private static readonly PrintPreviewForm _instance = new PrintPreviewForm();

        private PrintPreviewForm()
        {
            InitializeComponent();
            HideOnClose = true;
        }

        public static PrintPreviewForm Instance
        {
            get { return _instance; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PrintPreviewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "PrintPreviewForm";
            this.Text = "Preview";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
