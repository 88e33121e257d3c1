/*
 * Tests the tool windows: trace output in the log, editors and stored edits in the Properties
 * window, the Archive window's entry list, and hiding and showing through the View menu. Editor
 * has the Properties window build an editor for a node and returns the grid object's property
 * descriptors. Edit sets one grid entry through the entry's SetValue and returns any refusal
 * message.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Ionic.Zip;
using ObveTro.NET;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace ObveTro.Tests
{
    public class ToolWindowTests
    {
        [Fact]
        public void A_trace_line_reaches_the_log_window()
        {
            App.Run(() => Trace.WriteLine("spoor 42"));
            // The traced line is the last line in the log.
            Assert.Equal("spoor 42", App.LogLines().Last());
        }

        [Fact]
        public void The_properties_window_offers_each_attribute_with_its_editor_and_stores_an_edit()
        {
            App.Run(() => StructureForm.Instance.Model = App.Schema);
            SimpleTreeNode<XmlCacheItem> task = App.Node("ZENREVEX/Tasks/Task");
            SimpleTreeNode<XmlCacheItem> text = App.Add(task, "ZENREVEX/Tasks/Task/Text");
            SimpleTreeNode<XmlCacheItem> resource = App.Add(task, "ZENREVEX/Tasks/Task/Resource");

            PropertyDescriptorCollection properties = Editor(task);
            Assert.Equal(new[] { "complexiteit", "studielast", "titel" }, properties.Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n));
            // The enumeration's values are offered in schema order.
            Assert.Equal(new[] { "laag", "gemiddeld", "hoog" }, properties["complexiteit"].Converter.GetStandardValues().Cast<string>());
            Assert.Null(properties["titel"].GetEditor(typeof(UITypeEditor)));
            Assert.IsType<MultilineStringEditor>(Editor(text)["tekst"].GetEditor(typeof(UITypeEditor)));
            Assert.Equal("Inspringing in de cursuspagina", Editor(text)["indent"].Description);
            Assert.IsType<FileNameEditor>(Editor(resource)["bestand"].GetEditor(typeof(UITypeEditor)));

            // With no component passed, the descriptor writes to the node it was built for, and
            // the Structure row shows the new title.
            App.Run(() => Editor(text)["titel"].SetValue(null, "Inleiding"));
            Assert.Equal("Inleiding", text.Value.attributes["titel"].value);
            Assert.Contains(App.Rows(StructureForm.Structure), r => r[0] == "Inleiding");

            App.Run(() => PropertiesForm.Instance.RemoveEditor());
            Assert.Null(Grid().SelectedObject);
        }

        [Fact]
        public void The_properties_window_refuses_a_value_its_schema_type_does_not_take_and_stores_the_rest_in_xml_form()
        {
            App.Run(() => StructureForm.Instance.Model = App.Schema);
            SimpleTreeNode<XmlCacheItem> list = App.Add(App.Node("ZENREVEX/Tasks/Task"), "ZENREVEX/Tasks/Task/List");

            // The refusal message names the rejected value, and the attribute keeps its "0".
            Assert.Contains("twee", Edit(list, "indent", "twee"));
            Assert.Equal("0", list.Value.attributes["indent"].value);
            Edit(list, "leerdoel", new[] { "Doel een", "Doel twee" });
            // A string array is joined with the current culture's list separator.
            Assert.Equal("Doel een" + CultureInfo.CurrentCulture.TextInfo.ListSeparator + "Doel twee", list.Value.attributes["leerdoel"].value);
            Edit(App.Node("ZENREVEX"), "metacourse", "True");
            // "True" is stored in the schema's lowercase boolean form.
            Assert.Equal("true", App.Node("ZENREVEX").Value.attributes["metacourse"].value);
        }

        /// <summary>
        /// Selects the node's row in the Structure window, which hands it to the Properties window,
        /// and gives one grid entry a value as the grid does with what the user typed or picked. Gives
        /// the grid's message when it refuses the value.
        /// </summary>
        private static string Edit(SimpleTreeNode<XmlCacheItem> node, string attribute, object value)
        {
            // The second slot receives SetValue's out message, since reflection writes out
            // arguments back into the array.
            object[] arguments = { value, null };
            App.Run(() =>
            {
                App.Select(StructureForm.Structure, node);
                // The selected item's parent holds the node's entries, looked up by attribute
                // name.
                GridItem entry = Grid().SelectedGridItem.Parent.GridItems[attribute];
                MethodInfo setValue = entry.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() });
                setValue.Invoke(entry, arguments);
            });
            return (string)arguments[1];
        }

        private static PropertyGrid Grid()
        {
            return PropertiesForm.Instance.Controls.OfType<PropertyGrid>().Single();
        }

        private static PropertyDescriptorCollection Editor(SimpleTreeNode<XmlCacheItem> node)
        {
            PropertyDescriptorCollection properties = null;
            App.Run(() =>
            {
                PropertiesForm.Instance.CreateEditor(node);
                properties = TypeDescriptor.GetProperties(Grid().SelectedObject);
            });
            return properties;
        }

        [Fact]
        public void The_archive_window_lists_the_entries_of_a_zip_and_none_of_a_missing_file()
        {
            string zip = Path.Combine(App.Folder, "archief.zip");
            using (ZipFile archive = new ZipFile())
            {
                // A thousand repeated characters are used so the entry is stored deflated.
                archive.AddEntry("moodle.xml", new string('m', 1000));
                archive.AddEntry("course_files/a.txt", "a");
                archive.Save(zip);
            }
            ListView list = ArchiveForm.Instance.Controls.OfType<ListView>().Single();
            App.Run(() => ArchiveForm.Instance.Content = zip);
            // An entry at the top of the archive has an empty folder column.
            Assert.Equal(new[] { "moodle.xml", "", "deflated" }, App.Rows(list)[0].Take(3));
            // An entry's path is split into its name and its folder.
            Assert.Equal(new[] { "a.txt", "course_files" }, App.Rows(list)[1].Take(2));

            App.Run(() => ArchiveForm.Instance.Content = Path.Combine(App.Folder, "ontbreekt.zip"));
            // A missing file clears the list instead of throwing.
            Assert.Empty(App.Rows(list));
        }

        [Fact]
        public void The_view_menu_hides_a_shown_window_and_shows_it_again()
        {
            ToolStripMenuItem view = (ToolStripMenuItem)App.MainForm.MainMenuStrip.Items[1];
            ToolStripMenuItem help = view.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Help");
            // The drop-down is opened and closed first, as a user would, before Help is clicked.
            App.Run(() => { view.ShowDropDown(); view.HideDropDown(); help.PerformClick(); });
            App.Run(() => Assert.Equal(DockState.Hidden, HelpForm.Instance.DockState));
            App.Run(() => { view.ShowDropDown(); view.HideDropDown(); help.PerformClick(); });
            // A second click brings Help back to its place on the right.
            App.Run(() => Assert.Equal(DockState.DockRight, HelpForm.Instance.DockState));
        }
    }
}
