/*
 * A docked Log window listing messages. Its single instance is hidden, not disposed, on close, so
 * lines added meanwhile are there when it is shown again.
 */
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET
{
    public class LogForm : DockContent
    {
        private static readonly LogForm _instance = new LogForm();
        private System.Windows.Forms.ListBox listBox1;

        private LogForm()
        {
            InitializeComponent();
            HideOnClose = true;
        }

        public static LogForm Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Appends a line and scrolls so the newest line is visible.
        /// </summary>
        public void AddLogMsg(string msg)
        {
            listBox1.Items.Add(msg);
            // Making the last item the top index scrolls the newest line into view.
            listBox1.TopIndex = listBox1.Items.Count - 1;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.IntegralHeight = false;
            this.listBox1.Name = "listBox1";
            this.listBox1.TabIndex = 0;
            // 
            // LogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 150);
            this.Controls.Add(this.listBox1);
            this.Name = "LogForm";
            this.Text = "Log";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
