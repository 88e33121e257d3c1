using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ObveTro.Classes;
using ObveTro.NET;
using ObveTro.NET.Classes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObveTro.Tests
{
    /// <summary>
    /// The program's windows are singletons, so one main form serves every test. It is started the
    /// way Program.Main starts it, in the program's folder, on a thread of its own that runs its
    /// message loop; tests hand their work to that thread with Run.
    /// </summary>
    static class App
    {
        private static readonly Lazy<Form1> mainForm = new Lazy<Form1>(Start);

        public static string Folder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string Schema
        {
            get { return Path.Combine(Folder, "4cid_v11.xsd"); }
        }

        public static Form1 MainForm
        {
            get { return mainForm.Value; }
        }

        public static void Run(Action action)
        {
            MainForm.Invoke(action);
        }

        private static Form1 Start()
        {
            KeepRecentFiles();
            Environment.CurrentDirectory = Folder;
            Form1 form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                Program.listener = new LogListener();
                Program.MainForm = form = new Form1();
                form.Shown += delegate { shown.Set(); };
                Application.Run(form);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            shown.WaitOne();
            return form;
        }

        /// <summary>
        /// The tests open models through the main form, which lists them in the user's recent
        /// files. The list is kept as the run found it and put back when the runner unloads the
        /// tests' own AppDomain at the end of the run.
        /// </summary>
        private static void KeepRecentFiles()
        {
            const string mru = "SOFTWARE\\Northwind Academy\\ObveTro\\MRU";
            Dictionary<string, object> values = null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(mru))
            {
                if (key != null)
                    values = key.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
            }
            AppDomain.CurrentDomain.DomainUnload += delegate
            {
                Registry.CurrentUser.DeleteSubKeyTree(mru, false);
                if (values == null)
                    return;
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(mru))
                {
                    foreach (KeyValuePair<string, object> value in values)
                        key.SetValue(value.Key, value.Value);
                }
            };
        }

        /// <summary>
        /// Opens a model the way File > Open Model does once its dialog has given the file.
        /// </summary>
        public static void OpenModel(string model)
        {
            Run(() => typeof(Form1).GetMethod("DoOpenModel", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null).Invoke(MainForm, new object[] { model }));
        }

        /// <summary>
        /// Calls a private event handler of a form, as its menu item would.
        /// </summary>
        public static void Click(object form, string handler)
        {
            Run(() => form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty }));
        }

        public static string P(string path)
        {
            return path.Replace('/', Path.DirectorySeparatorChar);
        }

        public static SimpleTreeNode<XmlCacheItem> Node(string path)
        {
            return Data.XmlModel.First(n => n.Path == P(path));
        }

        /// <summary>
        /// Selects the node's row in the Structure window and adds a child through its Add menu.
        /// </summary>
        public static SimpleTreeNode<XmlCacheItem> Add(SimpleTreeNode<XmlCacheItem> parent, string path)
        {
            List<SimpleTreeNode<XmlCacheItem>> before = parent.Children.ToList();
            Run(() =>
            {
                Select(StructureForm.Structure, parent);
                StructureForm.Instance.DoAddXmlTreeNode(P(path));
            });
            return parent.Children.Single(n => !before.Contains(n));
        }

        public static void Select(ListView list, object row)
        {
            foreach (ListViewItem item in list.Items)
            {
                item.Selected = item.Tag == row;
            }
        }

        public static List<string[]> Rows(ListView list)
        {
            List<string[]> rows = null;
            Run(() => rows = list.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text.Trim()).ToArray()).ToList());
            return rows;
        }

        public static List<string> LogLines()
        {
            List<string> lines = null;
            Run(() => lines = LogForm.Instance.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToList());
            return lines;
        }
    }
}
