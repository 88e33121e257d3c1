/*
 * Shows the entries of one zip archive in a docked five-column list. The single form is created
 * when the class is first used and is reached through Instance. Closing it only hides it, so the
 * same list comes back. Setting Content clears the list and, when the path names an existing file,
 * reads it with DotNetZip and adds one row per entry: name, directory, compression method,
 * uncompressed size and compressed size.
 */
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using ObveTro.NET.Classes;
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET
{
    public class ArchiveForm : DockContent
    {
        private static readonly ArchiveForm _instance = new ArchiveForm();
        private string content;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;

        private ArchiveForm()
        {
            InitializeComponent();
            // The form is hidden, not disposed, when the user closes it, so the static instance
            // stays usable.
            HideOnClose = true;
        }

        public static ArchiveForm Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The path of the zip file shown. Setting it lists the archive's entries; a file that does
        /// not exist leaves the list empty.
        /// </summary>
        public string Content
        {
            get { return content; }
            set
            {
                content = value;
                listView1.Items.Clear();
                if (File.Exists(value))
                {
                    // Disposing the ZipFile closes the archive once all rows are built.
                    using (ZipFile zip = ZipFile.Read(value))
                    {
                        foreach (ZipEntry entry in zip)
                        {
                            DirEntry dir = new DirEntry(entry);
                            // The cell order must match the column order that InitializeComponent
                            // adds.
                            listView1.Items.Add(new ListViewItem(new string[] { dir.FileName, dir.Directory, dir.CompressionMethod, dir.UncompressedSize.ToString(), dir.CompressedSize.ToString() }));
                        }
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3, this.columnHeader4, this.columnHeader5 });
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.TabIndex = 0;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "bestand";
            this.columnHeader1.Width = 140;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "map";
            this.columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "methode";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "grootte";
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "gecomprimeerd";
            this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader5.Width = 90;
            // 
            // ArchiveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 266);
            this.Controls.Add(this.listView1);
            this.Name = "ArchiveForm";
            this.Text = "Archive";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
