/*
 * Tests the Structure and XSD windows. The constructor reloads App.Schema before every test. Rows
 * in the Structure window hold title, type, multiplicity and optional. AddMenu sends
 * WM_CONTEXTMENU through the control's WndProc and reads the Add entries that are offered.
 * FinishEdit calls the list's CellEditFinishing handlers directly. The choice test loads the small
 * Keuze schema instead of the shipped one.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
            // Without a titel, the title cell shows the element name in brackets. "[-]" appears on
            // rows with children, and "[ ]" marks a mandatory element.
            Assert.Equal(new[] { "[-] [ZENREVEX]", "ZENREVEX", "1", "[ ]" }, rows[0]);
            Assert.Equal(new[] { "[-] [Tasks]", "Tasks", "1", "[ ]" }, rows[1]);
            Assert.Equal(new[] { "[Task]", "Task", "1.. ∞", "[ ]" }, rows[2]);
            Assert.Equal(3, rows.Count);

            App.Add(App.Node("ZENREVEX"), "ZENREVEX/Metadata");
            rows = App.Rows(StructureForm.Structure);
            // Metadata is added after Tasks but appears as row 1, before it, with "0..1" and "[x]"
            // for optional.
            Assert.Equal(new[] { "[Metadata]", "Metadata", "0..1", "[x]" }, rows[1]);
        }

        /// <summary>
        /// Intro has a required choice of Kort or Lang. Cursus has an optional choice of Toets or
        /// Opdracht and a code attribute limited to eight characters.
        /// </summary>
        private const string Keuze = @"<xs:schema xmlns:xs=""http://www.w3.org/2001/XMLSchema"" targetNamespace=""pimv2"">
  <xs:element name=""Cursus""><xs:complexType>
    <xs:sequence>
      <xs:element name=""Intro""><xs:complexType><xs:choice>
        <xs:element name=""Kort"" type=""xs:string""/><xs:element name=""Lang"" type=""xs:string""/>
      </xs:choice></xs:complexType></xs:element>
      <xs:choice minOccurs=""0"">
        <xs:element name=""Toets"" type=""xs:string"" minOccurs=""0""/><xs:element name=""Opdracht"" type=""xs:string"" minOccurs=""0""/>
      </xs:choice>
    </xs:sequence>
    <xs:attribute name=""code""><xs:simpleType><xs:restriction base=""xs:string""><xs:maxLength value=""8""/></xs:restriction></xs:simpleType></xs:attribute>
  </xs:complexType></xs:element>
</xs:schema>";

        [Fact]
        public void A_choice_gets_one_member_and_the_add_menu_offers_its_members_until_the_choice_is_full()
        {
            string model = Path.Combine(App.Folder, "keuze.xsd");
            File.WriteAllText(model, Keuze);
            App.Run(() => StructureForm.Instance.Model = model);
            // The required choice is filled with its first member, Kort, and the optional choice
            // is left empty.
            Assert.Equal(new[] { "", "Cursus", "Cursus/Intro", "Cursus/Intro/Kort" }.Select(App.P), Data.XmlModel.Select(n => n.Path));
            // A restriction without enumerations is typed in, not picked.
            Assert.Equal(XsdAttributeEditor.Auto, App.Node("Cursus").Value.attributes["code"].editor);

            Assert.Equal(new[] { "Toets", "Opdracht" }, AddMenu(App.Node("Cursus")));
            Assert.Empty(AddMenu(App.Node("Cursus/Intro")));
            App.Add(App.Node("Cursus"), "Cursus/Toets");
            // Once Toets fills the choice, Opdracht is no longer offered either.
            Assert.Empty(AddMenu(App.Node("Cursus")));
        }

        /// <summary>
        /// Opens the Structure window's context menu on the node's row and gives the Add entries offered.
        /// </summary>
        private static string[] AddMenu(SimpleTreeNode<XmlCacheItem> node)
        {
            string[] offered = null;
            App.Run(() =>
            {
                App.Select(StructureForm.Structure, node);
                ContextMenuStrip menu = StructureForm.Structure.ContextMenuStrip;
                const int WM_CONTEXTMENU = 0x007B;
                // 0x007B is the Windows context-menu message. Handing it to the protected WndProc
                // makes the list open its menu as on a right-click.
                object[] message = { Message.Create(StructureForm.Structure.Handle, WM_CONTEXTMENU, StructureForm.Structure.Handle, IntPtr.Zero) };
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(StructureForm.Structure, message);
                ToolStripMenuItem add = (ToolStripMenuItem)menu.Items[0];
                // An entry counts only when the Add item itself is enabled and the entry is
                // available.
                offered = add.DropDownItems.Cast<ToolStripItem>().Where(i => add.Enabled && i.Available).Select(i => i.Text).ToArray();
                menu.Close();
            });
            return offered;
        }

        [Fact]
        public void Editing_the_title_cell_sets_the_titel_attribute_trimmed()
        {
            SimpleTreeNode<XmlCacheItem> task = App.Node("ZENREVEX/Tasks/Task");
            App.Run(() =>
            {
                App.Select(StructureForm.Structure, task);
                // The surrounding blanks are trimmed before the value is stored as titel.
                FinishEdit((OLVColumn)StructureForm.Structure.Columns[0], task, "  Week 1  ");
                // Only the title column is stored.
                FinishEdit((OLVColumn)StructureForm.Structure.Columns[1], task, "Anders");
            });
            Assert.Equal("Week 1", task.Value.attributes["titel"].value);
            // Row 2 is the Task row, whose title cell now shows the stored title.
            Assert.Equal("Week 1", App.Rows(StructureForm.Structure)[2][0]);
        }

        private static void FinishEdit(OLVColumn column, object row, string text)
        {
            // The private event field holds the handlers. Invoking it runs them as if the user had
            // finished editing.
            FieldInfo handler = typeof(ObjectListView).GetField("CellEditFinishing", BindingFlags.NonPublic | BindingFlags.Instance);
            ((CellEditEventHandler)handler.GetValue(StructureForm.Structure)).Invoke(StructureForm.Structure, new CellEditEventArgs(column, row, new TextBox { Text = text }));
        }

        [Fact]
        public void The_xsd_window_lists_each_element_before_its_attributes()
        {
            App.Run(() =>
            {
                // The window is docked only the first time, so running the test again doesn't dock
                // it twice.
                if (XsdForm.Instance.DockPanel == null)
                    XsdForm.Instance.Show(App.MainForm.dockPanel1);
                XsdForm.Collection = Data.XsdModel;
            });
            List<string> rows = App.Rows(XsdForm.Structure).Select(r => r[0]).ToList();
            Assert.Equal(new[] { "[-] <ZENREVEX>", "[-] <Metadata>" }, rows.Take(2));
            // The order within the three attributes is sorted away, so only their set is checked.
            Assert.Equal(new[] { "auteur", "organisatie", "versie" }, rows.Skip(2).Take(3).OrderBy(r => r));
            Assert.Equal("[-] <Tasks>", rows[5]);
            // The last three rows are the attributes of ZENREVEX.
            Assert.Equal(new[] { "code", "metacourse", "titel" }, rows.Skip(rows.Count - 3).OrderBy(r => r));
            Assert.Equal("0..1", App.Rows(XsdForm.Structure)[1][1]);
            Assert.Contains("Optioneel", App.Rows(XsdForm.Structure)[1][3]);
        }
    }
}
