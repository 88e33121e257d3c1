using System.Xml;
using ObveTro.NET.Classes;

namespace ObveTro.NET.Code
{
    /// <summary>
    /// The root node of the XML instance tree, which is saved to and loaded from an instance file.
    /// </summary>
    public class XmlTreeModel : SimpleTreeNode<XmlCacheItem>
    {
        public XmlTreeModel()
            : base(null)
        {
        }

        /// <summary>
        /// Writes the root as the document element and every node below it as an element with one
        /// attribute per XmlAttributes entry. The model's file is named in a comment before the
        /// document element, where the exporters don't look.
        /// </summary>
        public void ToXml(string file, string model)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            doc.AppendChild(doc.CreateComment(" model: " + System.IO.Path.GetFileName(model) + " "));
            doc.AppendChild(ToElement(doc, this));
            doc.Save(file);
        }

        private static XmlElement ToElement(XmlDocument doc, SimpleTreeNode<XmlCacheItem> node)
        {
            XmlElement element = doc.CreateElement(node.Value.name);
            foreach (XmlAttributeItem attribute in node.Value.attributes.Values)
            {
                element.SetAttribute(attribute.name, attribute.value);
            }
            foreach (SimpleTreeNode<XmlCacheItem> child in node.Children)
            {
                element.AppendChild(ToElement(doc, child));
            }
            return element;
        }

        /// <summary>
        /// Reads an instance file back into this tree. Each element's attributes start from the
        /// schema node at the same path, so types, editors and pick lists come back, and take their
        /// values from the file; what the schema doesn't know is kept as a plain string attribute.
        /// </summary>
        public void fromXml(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Clear();
            Read(doc.DocumentElement, "", this);
        }

        private static void Read(XmlElement element, string path, SimpleTreeNode<XmlCacheItem> node)
        {
            SimpleTreeNode<XsdCacheItem> xsdnode = Data.XsdModel.NodeByPath(path);
            XmlAttributes attributes = (xsdnode == null || xsdnode.Value == null) ? new XmlAttributes() : new XmlAttributes(xsdnode.Value.attributes);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (!attributes.ContainsKey(attribute.Name))
                {
                    attributes.Add(attribute.Name, new XmlAttributeItem(attribute.Name, "", typeof(string).FullName));
                }
                attributes[attribute.Name].value = attribute.Value;
            }
            node.Value = new XmlCacheItem(element.Name, attributes);
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement)
                {
                    string childpath = path == "" ? child.Name : path + System.IO.Path.DirectorySeparatorChar + child.Name;
                    Read((XmlElement)child, childpath, node.Children.Add(null));
                }
            }
        }
    }
}
