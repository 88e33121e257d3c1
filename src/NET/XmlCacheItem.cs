namespace ObveTro.NET
{
    /// <summary>
    /// An element of the XML instance: its name and its attributes.
    /// </summary>
    public class XmlCacheItem
    {
        public XmlCacheItem(string name, XmlAttributes attributes)
        {
            this.name = name;
            this.attributes = attributes;
        }

        public string name { get; private set; }

        public XmlAttributes attributes { get; private set; }

        /// <summary>
        /// The element name, which SimpleTreeNode uses to build paths.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
