using System;
using System.Diagnostics;

namespace ObveTro.NET.Code
{
    /// <summary>
    /// The root node of the tree built from the XSD model.
    /// </summary>
    public class XsdTreeModel : SimpleTreeNode<XsdCacheItem>
    {
        public XsdTreeModel()
            : base(null)
        {
        }

        /// <summary>
        /// The node whose Path is the given path ("" is the root), or null.
        /// </summary>
        public SimpleTreeNode<XsdCacheItem> NodeByPath(string path)
        {
            foreach (SimpleTreeNode<XsdCacheItem> node in this)
            {
                if (node.Path == path)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes every schema node, indented by depth, with its occurrence range to the trace.
        /// </summary>
        public void DumpTree()
        {
            foreach (SimpleTreeNode<XsdCacheItem> node in this)
            {
                if (node.Value == null)
                {
                    continue;
                }
                int depth = 0;
                for (SimpleTreeNode<XsdCacheItem> parent = node.Parent; parent != null; parent = parent.Parent)
                {
                    depth++;
                }
                Trace.WriteLine(string.Format("{0}{1} ({2}..{3})", "".PadLeft(depth * 2, ' '), node.Value.name, node.Value.min,
                    node.Value.max == Decimal.MaxValue ? "∞" : node.Value.max.ToString()));
            }
        }
    }
}
