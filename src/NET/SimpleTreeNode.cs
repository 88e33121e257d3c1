using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ObveTro.NET
{
    /// <summary>
    /// A node of a tree of values. Enumerating a node yields the node itself and then every node
    /// below it, depth first.
    /// </summary>
    public class SimpleTreeNode<T> : IEnumerable<SimpleTreeNode<T>>
    {
        private static int lastId;
        private readonly NodeList children;

        public SimpleTreeNode(T value)
        {
            Value = value;
            Id = ++lastId;
            children = new NodeList(this);
        }

        public T Value { get; set; }

        public SimpleTreeNode<T> Parent { get; private set; }

        public NodeList Children
        {
            get { return children; }
        }

        public int Id { get; private set; }

        public SimpleTreeNode<T> Root
        {
            get { return Parent == null ? this : Parent.Root; }
        }

        public int ChildIndex
        {
            get { return Parent == null ? -1 : Parent.Children.IndexOf(this); }
        }

        /// <summary>
        /// The names of the nodes below the root down to this one, joined by the directory separator,
        /// e.g. "ZENREVEX/Tasks". The root's own name is left out, so its path is "". The name is the
        /// value's ToString().
        /// </summary>
        public string Path
        {
            get
            {
                if (Parent == null)
                    return "";
                if (Parent.Parent == null)
                    return Value.ToString();
                return Parent.Path + System.IO.Path.DirectorySeparatorChar + Value.ToString();
            }
        }

        public SimpleTreeNode<T> Prev()
        {
            int index = ChildIndex;
            return index > 0 ? Parent.Children[index - 1] : null;
        }

        public SimpleTreeNode<T> Next()
        {
            int index = ChildIndex;
            return index >= 0 && index + 1 < Parent.Children.Count ? Parent.Children[index + 1] : null;
        }

        public bool IsChildOf(string path)
        {
            return Parent != null && Parent.Path == path;
        }

        public void Clear()
        {
            Children.Clear();
        }

        public IEnumerator<SimpleTreeNode<T>> GetEnumerator()
        {
            yield return this;
            foreach (SimpleTreeNode<T> child in Children)
            {
                foreach (SimpleTreeNode<T> node in child)
                {
                    yield return node;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The children of a node; every node added or inserted gets that node as its parent.
        /// </summary>
        public class NodeList : Collection<SimpleTreeNode<T>>
        {
            private readonly SimpleTreeNode<T> owner;

            internal NodeList(SimpleTreeNode<T> owner)
            {
                this.owner = owner;
            }

            public SimpleTreeNode<T> Add(T value)
            {
                return Insert(Count, value);
            }

            public SimpleTreeNode<T> Insert(int index, T value)
            {
                SimpleTreeNode<T> node = new SimpleTreeNode<T>(value);
                Insert(index, node);
                return node;
            }

            public void Swap(int i, int j)
            {
                SimpleTreeNode<T> node = Items[i];
                Items[i] = Items[j];
                Items[j] = node;
            }

            protected override void InsertItem(int index, SimpleTreeNode<T> item)
            {
                item.Parent = owner;
                base.InsertItem(index, item);
            }

            protected override void RemoveItem(int index)
            {
                Items[index].Parent = null;
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                foreach (SimpleTreeNode<T> node in Items)
                {
                    node.Parent = null;
                }
                base.ClearItems();
            }
        }
    }
}
