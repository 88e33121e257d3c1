/*
 * Keeps a recent-files list in memory, stores it in the current user's registry and mirrors it
 * into a menu. The abstract base owns the list and its rules: newest first, no duplicates and at
 * most maxEntries. Every change ends with ShowFiles, which the subclass implements.
 * MruStripMenuInline takes out the items it added last time and inserts new ones after the hidden
 * placeholder. It tags each item with its index, so OnClick can hand the number and file name to
 * the handler. Between LoadFromRegistry and SaveToRegistry the list lives only in memory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObveTro.NET.Classes
{
    /// <summary>
    /// A list of recently used files, kept under HKEY_CURRENT_USER\&lt;registryKeyName&gt; as the
    /// values File1, File2, ... Number 0 is the first file of the list.
    /// </summary>
    public abstract class MruStripMenu
    {
        public delegate void ClickedHandler(int number, string filename);

        protected readonly ToolStripMenuItem recentFileMenuItem;
        protected readonly List<string> files = new List<string>();
        private readonly ClickedHandler clickedHandler;
        private readonly string registryKeyName;
        private readonly int maxEntries;

        protected MruStripMenu(ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, int maxEntries)
        {
            this.recentFileMenuItem = recentFileMenuItem;
            this.clickedHandler = clickedHandler;
            this.registryKeyName = registryKeyName;
            this.maxEntries = maxEntries;
        }

        /// <summary>
        /// A file that is not in the list yet goes first; the oldest falls off past the maximum.
        /// </summary>
        public void AddFile(string filename)
        {
            // A file already in the list keeps its place here; SetFirstFile is what moves an entry
            // to the front.
            if (FindFilenameNumber(filename) >= 0)
            {
                return;
            }
            files.Insert(0, filename);
            if (files.Count > maxEntries)
            {
                // Example: with maxEntries 4 and four files, the insert makes five, and
                // RemoveRange(4, 1) drops the last, oldest one.
                files.RemoveRange(maxEntries, files.Count - maxEntries);
            }
            ShowFiles();
        }

        public int FindFilenameNumber(string filename)
        {
            // List IndexOf compares strings ordinally and by case, so paths differing only in case
            // count as different files.
            return files.IndexOf(filename);
        }

        public void SetFirstFile(int number)
        {
            // Number 0 is already first, and numbers out of range are ignored without an error.
            if (number > 0 && number < files.Count)
            {
                string filename = files[number];
                files.RemoveAt(number);
                files.Insert(0, filename);
                ShowFiles();
            }
        }

        public void RemoveFile(int number)
        {
            if (number >= 0 && number < files.Count)
            {
                files.RemoveAt(number);
                ShowFiles();
            }
        }

        public void LoadFromRegistry()
        {
            files.Clear();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKeyName))
            {
                // A missing subkey gives a null key, so the loop never runs and the list stays
                // empty. Values File1 to FileN become numbers 0 onward, skipping gaps, non-string
                // values and duplicates.
                for (int i = 1; key != null && i <= maxEntries; i++)
                {
                    string filename = key.GetValue("File" + i) as string;
                    if (filename != null && FindFilenameNumber(filename) < 0)
                    {
                        files.Add(filename);
                    }
                }
            }
            ShowFiles();
        }

        public void SaveToRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKeyName))
            {
                for (int i = 1; i <= maxEntries; i++)
                {
                    // Every slot up to maxEntries is cleared first, so a shorter list leaves no
                    // stale values from a longer one. The false argument makes a missing value no
                    // error.
                    key.DeleteValue("File" + i, false);
                }
                for (int i = 0; i < files.Count; i++)
                {
                    key.SetValue("File" + (i + 1), files[i]);
                }
            }
        }

        /// <summary>
        /// Brings the menu up to date with the list.
        /// </summary>
        protected abstract void ShowFiles();

        /// <summary>
        /// Menu items of the list carry their number in Tag.
        /// </summary>
        protected void OnClick(object sender, EventArgs e)
        {
            // ShowFiles rebuilds every item on each change, so the Tag index always matches the
            // current list.
            int number = (int)((ToolStripItem)sender).Tag;
            clickedHandler(number, files[number]);
        }
    }

    /// <summary>
    /// Shows the recent files as items of the owning menu, in place of the placeholder item, which
    /// stays hidden.
    /// </summary>
    public class MruStripMenuInline : MruStripMenu
    {
        private readonly ToolStripMenuItem owningMenu;
        private readonly List<ToolStripItem> items = new List<ToolStripItem>();

        public MruStripMenuInline(ToolStripMenuItem owningMenu, ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, int maxEntries)
            : base(recentFileMenuItem, clickedHandler, registryKeyName, maxEntries)
        {
            this.owningMenu = owningMenu;
            recentFileMenuItem.Visible = false;
        }

        protected override void ShowFiles()
        {
            foreach (ToolStripItem item in items)
            {
                // Only the items this class added are removed, so the menu's other entries stay.
                owningMenu.DropDownItems.Remove(item);
            }
            items.Clear();
            // If the placeholder is not in the menu, IndexOf gives -1 and the files are inserted
            // from position 0.
            int index = owningMenu.DropDownItems.IndexOf(recentFileMenuItem);
            for (int i = 0; i < files.Count; i++)
            {
                // The ampersand makes the digit the item's access key. The shown number starts at
                // 1, while Tag holds the zero-based index.
                ToolStripMenuItem item = new ToolStripMenuItem(string.Format("&{0} {1}", i + 1, files[i]), null, OnClick);
                item.Tag = i;
                owningMenu.DropDownItems.Insert(index + 1 + i, item);
                items.Add(item);
            }
        }
    }
}
