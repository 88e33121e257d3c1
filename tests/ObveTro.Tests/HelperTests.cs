/*
 * Tests the recent-files menu, the CPU meter and the compile errors of ScriptHelper. The first
 * test goes through the main form's File menu and the program's registry key. The second builds
 * MruStripMenuInline on menus and a registry key of its own, and removes the key at the start and
 * the end. Recent reads the recent entries as the first menu's items whose text starts with "&".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using ObveTro.NET;
using ObveTro.NET.Classes;
using Xunit;

namespace ObveTro.Tests
{
    public class HelperTests
    {
        [Fact]
        public void Opening_models_lists_them_newest_first_in_the_file_menu_and_a_click_opens_one_again()
        {
            string a = Path.Combine(App.Folder, "a.xsd");
            string b = Path.Combine(App.Folder, "b.xsd");
            File.Copy(App.Schema, a, true);
            File.Copy(App.Schema, b, true);
            App.OpenModel(a);
            App.OpenModel(b);
            // The entries are numbered with an accelerator, newest first, so b, opened last, is
            // "&1".
            Assert.Equal(new[] { "&1 " + b, "&2 " + a }, Recent().Take(2).Select(i => i.Text));
            // The "MRU" placeholder item stays in the File menu but is hidden.
            Assert.False(App.MainForm.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First().DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "MRU").Visible);

            // Clicking the second entry reopens a and moves it to the top, both in the menu and in
            // the registry as File1.
            App.Run(() => Recent()[1].PerformClick());
            Assert.Equal(a, StructureForm.Instance.Model);
            Assert.Equal(new[] { "&1 " + a, "&2 " + b }, Recent().Take(2).Select(i => i.Text));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Northwind Academy\\ObveTro\\MRU"))
            {
                Assert.Equal(a, key.GetValue("File1"));
                Assert.Equal(b, key.GetValue("File2"));
            }
        }

        private static List<ToolStripMenuItem> Recent()
        {
            ToolStripMenuItem file = (ToolStripMenuItem)App.MainForm.MainMenuStrip.Items[0];
            return file.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Text.StartsWith("&")).ToList();
        }

        [Fact]
        public void The_recent_files_list_keeps_its_maximum_removes_a_file_and_loads_from_the_registry()
        {
            string key = "SOFTWARE\\ObveTro.Tests\\MRU";
            // The test's own key is removed first, without throwing if it is missing, so entries
            // from an earlier run don't show up.
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
            ToolStripMenuItem menu = new ToolStripMenuItem("File");
            ToolStripMenuItem placeholder = new ToolStripMenuItem("MRU");
            menu.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripMenuItem("Exit"), placeholder });
            // The list holds at most three files, and the click handler does nothing here.
            MruStripMenu mru = new MruStripMenuInline(menu, placeholder, delegate { }, key, 3);
            // Adding a, b, c and d with a maximum of three drops a. Whatever place the repeated b
            // takes, SetFirstFile puts it first and RemoveFile drops c, leaving b then d.
            foreach (string file in new[] { "a", "b", "c", "d", "b" })
                mru.AddFile(file);
            mru.SetFirstFile(mru.FindFilenameNumber("b"));
            mru.RemoveFile(mru.FindFilenameNumber("c"));
            Assert.Equal(-1, mru.FindFilenameNumber("a"));
            mru.SaveToRegistry();

            List<string> clicked = new List<string>();
            ToolStripMenuItem other = new ToolStripMenuItem("File");
            ToolStripMenuItem otherPlaceholder = new ToolStripMenuItem("MRU");
            other.DropDownItems.Add(otherPlaceholder);
            MruStripMenu loaded = new MruStripMenuInline(other, otherPlaceholder, (number, file) => clicked.Add(number + " " + file), key, 3);
            loaded.LoadFromRegistry();
            // Loaded entries are placed after the placeholder, numbered from &1.
            Assert.Equal(new[] { "MRU", "&1 b", "&2 d" }, other.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            other.DropDownItems[2].PerformClick();
            // Clicking "&2 d" passes number 1, so the handler gets a zero-based position and the
            // file name.
            Assert.Equal(new[] { "1 d" }, clicked);
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
        }

        [Fact]
        public void The_cpu_meter_tells_nothing_on_its_first_call_and_a_percentage_after()
        {
            CpuUsage cpu = new CpuUsage();
            // The first call has no earlier reading to compare with and gives -1.
            Assert.Equal(-1, cpu.GetUsage());
            Stopwatch watch = Stopwatch.StartNew();
            // The busy loop keeps this thread working for 300 ms, so the second reading is between
            // 1 and 100.
            while (watch.ElapsedMilliseconds < 300)
            {
            }
            short usage = cpu.GetUsage();
            Assert.InRange(usage, (short)1, (short)100);
        }

        [Fact]
        public void A_script_that_does_not_compile_is_reported_in_the_exception_and_the_log()
        {
            string script = Path.Combine(App.Folder, "Fout.cs");
            // The script uses the unknown name onbekend, so compiling it fails.
            File.WriteAllText(script, "class Fout { public static object Execute(string s) { return onbekend; } }");
            Exception error = null;
            App.Run(() =>
            {
                using (ScriptHelper helper = new ScriptHelper())
                {
                    helper.Filename = script;
                    // Record.Exception keeps the exception from escaping the App.Run action, so it
                    // can be checked on the test thread.
                    error = Record.Exception(() => helper.Execute(new object[] { "x" }));
                }
            });
            Assert.IsType<InvalidOperationException>(error);
            Assert.Contains("onbekend", error.Message);
            Assert.Contains(App.LogLines(), l => l.Contains("onbekend"));
        }
    }
}
