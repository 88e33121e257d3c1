namespace ObveTro.NET
{
    /// <summary>
    /// An element of the XSD model with its occurrence range. Unbounded maxima are Decimal.MaxValue.
    /// maxchoice is the maxOccurs of the choice the element stands in, or 0 outside a choice.
    /// </summary>
    public class XsdCacheItem
    {
        /// <param name="id">Identifies the schema particle; nothing reads it back.</param>
        public XsdCacheItem(string name, decimal min, decimal max, int id, decimal maxchoice, XsdAttributes attributes)
        {
            this.name = name;
            this.min = min;
            this.max = max;
            this.maxchoice = maxchoice;
            this.attributes = attributes;
        }

        public string name { get; private set; }

        public decimal min { get; private set; }

        public decimal max { get; private set; }

        public decimal maxchoice { get; private set; }

        public bool ischoice
        {
            get { return maxchoice != 0; }
        }

        public XsdAttributes attributes { get; private set; }

        public string annotation { get; set; }

        /// <summary>
        /// The element name, which SimpleTreeNode uses to build paths.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
