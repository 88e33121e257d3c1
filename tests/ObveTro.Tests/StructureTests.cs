using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrightIdeasSoftware;
using ObveTro.NET;
using ObveTro.NET.Classes;
using Xunit;

namespace ObveTro.Tests
{
    public class StructureTests
    {
        public StructureTests()
        {
            App.Run(() => StructureForm.Instance.Model = App.Schema);
        }

        [Fact]
        public void The_structure_window_shows_the_mandatory_elements_with_title_type_multiplicity_and_optional()
        {
            List<string[]> rows = App.Rows(StructureForm.Structure);
            Assert.Equal(new[] { "[-] [ZENREVEX]", "ZENREVEX", "1", "[ ]" }, rows[0]);
            Assert.Equal(new[] { "[-] [Tasks]", "Tasks", "1", "[ ]" }, rows[1]);
            Assert.Equal(new[] { "[Task]", "Task", "1.. ∞", "[ ]" }, rows[2]);
            Assert.Equal(3, rows.Count);

            App.Add(App.Node("ZENREVEX"), "ZENREVEX/Metadata");
            rows = App.Rows(StructureForm.Structure);
            Assert.Equal(new[] { "[Metadata]", "Metadata", "0..1", "[x]" }, rows[1]);
        }

        [Fact]
        public void Editing_the_title_cell_sets_the_titel_attribute_trimmed()
        {
            SimpleTreeNode<XmlCacheItem> task = App.Node("ZENREVEX/Tasks/Task");
            App.Run(() =>
            {
                App.Select(StructureForm.Structure, task);
                FinishEdit((OLVColumn)StructureForm.Structure.Columns[0], task, "  Week 1  ");
                // Only the title column is stored.
                FinishEdit((OLVColumn)StructureForm.Structure.Columns[1], task, "Anders");
            });
            Assert.Equal("Week 1", task.Value.attributes["titel"].value);
            Assert.Equal("Week 1", App.Rows(StructureForm.Structure)[2][0]);
        }

        private static void FinishEdit(OLVColumn column, object row, string text)
        {
            FieldInfo handler = typeof(ObjectListView).GetField("CellEditFinishing", BindingFlags.NonPublic | BindingFlags.Instance);
            ((CellEditEventHandler)handler.GetValue(StructureForm.Structure)).Invoke(StructureForm.Structure, new CellEditEventArgs(column, row, new TextBox { Text = text }));
        }

        [Fact]
        public void The_xsd_window_lists_each_element_before_its_attributes()
        {
            App.Run(() =>
            {
                if (XsdForm.Instance.DockPanel == null)
                    XsdForm.Instance.Show(App.MainForm.dockPanel1);
                XsdForm.Collection = Data.XsdModel;
            });
            List<string> rows = App.Rows(XsdForm.Structure).Select(r => r[0]).ToList();
            Assert.Equal(new[] { "[-] <ZENREVEX>", "[-] <Metadata>" }, rows.Take(2));
            Assert.Equal(new[] { "auteur", "organisatie", "versie" }, rows.Skip(2).Take(3).OrderBy(r => r));
            Assert.Equal("[-] <Tasks>", rows[5]);
            Assert.Equal(new[] { "code", "metacourse", "titel" }, rows.Skip(rows.Count - 3).OrderBy(r => r));
            Assert.Equal("0..1", App.Rows(XsdForm.Structure)[1][1]);
            Assert.Contains("Optioneel", App.Rows(XsdForm.Structure)[1][3]);
        }
    }
}
