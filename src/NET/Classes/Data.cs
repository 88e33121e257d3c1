using ObveTro.NET.Code;

namespace ObveTro.NET.Classes
{
    /// <summary>
    /// The two models the program works on: the tree read from the XSD model and the XML instance
    /// built from it.
    /// </summary>
    public static class Data
    {
        public static readonly XsdTreeModel XsdModel = new XsdTreeModel();

        public static readonly XmlTreeModel XmlModel = new XmlTreeModel();
    }
}
