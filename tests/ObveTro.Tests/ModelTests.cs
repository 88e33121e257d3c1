/*
 * Tests the schema tree in Data.XsdModel and the instance tree in Data.XmlModel. xUnit creates a
 * new instance for each test, so the constructor reloads App.Schema before every test. Each test
 * therefore starts from an instance of only the mandatory elements. Paths lists a tree's node
 * paths in its enumeration order, which the tests compare with expected orders.
 */
using System;
using System.IO;
using System.Linq;
using ObveTro.NET;
using ObveTro.NET.Classes;
using Xunit;

namespace ObveTro.Tests
{
    public class ModelTests
    {
        private static readonly string Task = "ZENREVEX/Tasks/Task";

        public ModelTests()
        {
            App.Run(() => StructureForm.Instance.Model = App.Schema);
        }

        private static string[] Paths<T>(SimpleTreeNode<T> tree)
        {
            return tree.Select(n => n.Path).ToArray();
        }

        [Fact]
        public void Opening_the_shipped_schema_gives_the_schema_tree_and_an_instance_of_its_mandatory_elements()
        {
            // The schema model is itself the root node of its tree.
            Assert.Same(Data.XsdModel, Data.XsdModel.Root);
            string[] choice = { "Text", "Html", "List", "Resource", "Jit", "TextResource", "Opdracht" };
            // Enumeration is depth first from the empty root path. Task's seven choice members
            // come in schema order.
            Assert.Equal(new[] { "", "ZENREVEX", "ZENREVEX/Metadata", "ZENREVEX/Tasks", Task }.Concat(choice.Select(c => Task + "/" + c)).Select(App.P), Paths(Data.XsdModel));
            // The instance holds only mandatory elements, so the optional Metadata is missing.
            Assert.Equal(new[] { "", "ZENREVEX", "ZENREVEX/Tasks", Task }.Select(App.P), Paths(Data.XmlModel));
            Assert.Equal("false", App.Node("ZENREVEX").Value.attributes["metacourse"].value);

            App.Run(() => Data.XsdModel.DumpTree());
            // DumpTree writes each node indented by depth with its occurrences, showing an
            // unbounded maximum as ∞.
            Assert.Contains("      Task (1..∞)", App.LogLines());
        }

        [Fact]
        public void An_instance_saved_and_loaded_again_gives_back_the_same_tree_and_values()
        {
            SimpleTreeNode<XmlCacheItem> task = App.Node(Task);
            // The ampersand, the angle brackets and the CRLF below check that saving escapes
            // values and loading restores them.
            task.Value.attributes["titel"].value = "Week 1 & <twee>";
            task.Value.attributes["complexiteit"].value = "hoog";
            App.Add(task, Task + "/Text").Value.attributes["tekst"].value = "regel 1\r\nregel 2";
            App.Add(task, Task + "/List");
            string file = Path.Combine(App.Folder, "roundtrip.xml");
            string before = Dump();
            Data.XmlModel.ToXml(file, App.Schema);
            Assert.Contains("4cid_v11.xsd", File.ReadAllText(file));

            // The model is reset before loading, so the equal dump shows that fromXml rebuilt the
            // nodes and values.
            App.Run(() => StructureForm.Instance.Model = App.Schema);
            Data.XmlModel.fromXml(file);
            Assert.Equal(before, Dump());
            XmlAttributeItem complexiteit = App.Node(Task).Value.attributes["complexiteit"];
            // After loading, the attribute keeps its schema editor and its three enumeration
            // values.
            Assert.Equal(XsdAttributeEditor.Enumeration, complexiteit.editor);
            Assert.Equal(3, complexiteit.values.Count);

            // What the schema doesn't know is kept with its value.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<Tasks>", "<Tasks extra=\"x\"><Onbekend a=\"b\" />"));
            Data.XmlModel.fromXml(file);
            Assert.Equal("x", App.Node("ZENREVEX/Tasks").Value.attributes["extra"].value);
            Assert.Equal("b", App.Node("ZENREVEX/Tasks/Onbekend").Value.attributes["a"].value);
        }

        private static string Dump()
        {
            // Only nodes with a value are dumped. Attributes are sorted by key, so their stored
            // order doesn't affect the comparison.
            return string.Join("\n", Data.XmlModel.Where(n => n.Value != null).Select(n => n.Path + " " +
                string.Join(" ", n.Value.attributes.OrderBy(a => a.Key).Select(a => a.Key + "=" + a.Value.value))));
        }

        [Fact]
        public void The_schema_tree_holds_the_occurrences_choices_and_attribute_rules_of_the_schema()
        {
            SimpleTreeNode<XsdCacheItem> text = Data.XsdModel.NodeByPath(App.P(Task + "/Text"));
            Assert.Equal("Text", text.Value.name);
            Assert.True(text.IsChildOf(App.P(Task)));
            // IsChildOf checks only the direct parent: Text is under Tasks but not a child of it.
            Assert.False(text.IsChildOf(App.P("ZENREVEX/Tasks")));
            Assert.True(text.Value.ischoice);
            // An unbounded choice has decimal.MaxValue as its maximum.
            Assert.Equal(decimal.MaxValue, text.Value.maxchoice);
            Assert.Equal(0m, text.Value.min);

            XsdCacheItem task = Data.XsdModel.NodeByPath(App.P(Task)).Value;
            Assert.False(task.ischoice);
            Assert.Equal(1m, task.min);
            Assert.Equal(decimal.MaxValue, task.max);
            XsdCacheItem metadata = Data.XsdModel.NodeByPath(App.P("ZENREVEX/Metadata")).Value;
            Assert.Equal(0m, metadata.min);
            Assert.Equal(1m, metadata.max);
            Assert.Equal("Gegevens over de cursus", metadata.annotation);

            // The empty path gives the root, and an unknown path gives null.
            Assert.Same(Data.XsdModel, Data.XsdModel.NodeByPath(""));
            Assert.Null(Data.XsdModel.NodeByPath("Nergens"));

            Assert.True(task.attributes["titel"].IsFlagSet(XsdAttributeFlags.TrimBlanks));
            Assert.True(Data.XsdModel.NodeByPath("ZENREVEX").Value.attributes["code"].IsFlagSet(XsdAttributeFlags.NoWhiteSpace));
            Assert.Equal(XsdAttributeEditor.MultiLine, text.Value.attributes["tekst"].editor);
            Assert.Equal("0", text.Value.attributes["indent"].defaultvalue);
            Assert.Equal("Inspringing in de cursuspagina", text.Value.attributes["indent"].annotation);
        }

        [Fact]
        public void Omhoog_and_omlaag_swap_a_node_with_its_neighbour()
        {
            SimpleTreeNode<XmlCacheItem> task = App.Node(Task);
            SimpleTreeNode<XmlCacheItem> text = App.Add(task, Task + "/Text");
            SimpleTreeNode<XmlCacheItem> list = App.Add(task, Task + "/List");
            Assert.Same(text, list.Prev());
            Assert.Same(list, text.Next());
            Assert.Null(text.Prev());
            Assert.Null(list.Next());

            // List is selected before the menu handler runs, because the handler moves the
            // selected node.
            App.Run(() => App.Select(StructureForm.Structure, list));
            App.Click(StructureForm.Instance, "omhoogToolStripMenuItem_Click");
            // Moving list up swaps it with text, so list gets ChildIndex 0.
            Assert.Equal(new[] { list.Id, text.Id }, task.Children.Select(n => n.Id));
            Assert.Equal(0, list.ChildIndex);

            App.Click(StructureForm.Instance, "omlaagToolStripMenuItem_Click");
            Assert.Equal(new[] { text.Id, list.Id }, task.Children.Select(n => n.Id));
        }
    }
}
