// Stand-in for ObjectListView (BrightIdeasSoftware), which NuGet does not serve here. It holds only
// the members that StructureForm and XsdForm use: a ListView that shows objects through column
// aspect getters, a TreeListView that indents and expands rows through CanExpandGetter and
// ChildrenGetter, and cell editing with a text box that raises CellEditFinishing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);

    public delegate string AspectToStringConverterDelegate(object value);

    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

    public class ColumnClickEventArgs : EventArgs
    {
    }

    public class CellEditEventArgs : EventArgs
    {
        public CellEditEventArgs(OLVColumn column, object rowObject, Control control)
        {
            Column = column;
            RowObject = rowObject;
            Control = control;
        }

        public OLVColumn Column { get; private set; }

        public object RowObject { get; private set; }

        /// <summary>
        /// The editing control; its Text is the new value.
        /// </summary>
        public Control Control { get; private set; }
    }

    public class OLVColumn : ColumnHeader
    {
        public OLVColumn()
        {
            IsEditable = true;
        }

        public string AspectName { get; set; }

        public Font HeaderFont { get; set; }

        public bool IsEditable { get; set; }

        public bool CheckBoxes { get; set; }

        public bool TriStateCheckBoxes { get; set; }

        public AspectGetterDelegate AspectGetter { get; set; }

        public AspectToStringConverterDelegate AspectToStringConverter { get; set; }

        /// <summary>
        /// The cell text: the converter's text of the aspect, or for a check box column a check mark.
        /// </summary>
        internal string GetText(object row)
        {
            // Without an AspectGetter the row object itself is the aspect and AspectName is never
            // read, unlike ObjectListView, which fetches the named property of the row.
            object aspect = AspectGetter == null ? row : AspectGetter(row);
            if (AspectToStringConverter != null)
                return AspectToStringConverter(aspect);
            if (CheckBoxes && (aspect is bool || aspect is CheckState))
                return Equals(aspect, true) || Equals(aspect, CheckState.Checked) ? "[x]" : Equals(aspect, CheckState.Indeterminate) ? "[?]" : "[ ]";
            return Convert.ToString(aspect);
        }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum CellEditActivateMode
        {
            None,
            SingleClick,
            DoubleClick,
            F2Only
        }

        private IEnumerable roots = new object[0];
        private bool rebuilding;
        private TextBox editor;
        private OLVColumn editColumn;
        private object editRow;

        public ObjectListView()
        {
            AllColumns = new List<OLVColumn>();
        }

        public event CellEditEventHandler CellEditFinishing;

        public List<OLVColumn> AllColumns { get; private set; }

        public CellEditActivateMode CellEditActivation { get; set; }

        /// <summary>
        /// Only stored: nothing here reads this, SelectedColumnTint, ShowImagesOnSubItems,
        /// UseSubItemCheckBoxes, HeaderFont or TriStateCheckBoxes, while ObjectListView changes its
        /// look and behaviour by them.
        /// </summary>
        public bool IsSimpleDragSource { get; set; }

        public Color SelectedColumnTint { get; set; }

        public bool ShowImagesOnSubItems { get; set; }

        public bool UseSubItemCheckBoxes { get; set; }

        /// <summary>
        /// Kept to itself: a virtual ListView without items would throw.
        /// </summary>
        public new bool VirtualMode { get; set; }

        /// <summary>
        /// Kept to itself: the rows are drawn by the ListView.
        /// </summary>
        public new bool OwnerDraw { get; set; }

        public object SelectedObject
        {
            get { return GetSelectedObject(); }
        }

        public object GetSelectedObject()
        {
            return SelectedItems.Count > 0 ? SelectedItems[0].Tag : null;
        }

        public void SetObjects(IEnumerable objects)
        {
            roots = objects ?? new object[0];
            BuildRows();
        }

        public void ClearObjects()
        {
            SetObjects(null);
        }

        public void RefreshObject(object modelObject)
        {
            // modelObject is ignored and every row is rebuilt, where ObjectListView refreshes only
            // that object's row.
            BuildRows();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        protected virtual bool CanExpand(object row)
        {
            return false;
        }

        protected virtual bool IsExpanded(object row)
        {
            return false;
        }

        protected virtual IEnumerable GetChildren(object row)
        {
            return new object[0];
        }

        /// <summary>
        /// Fills the rows again from the objects, keeping the selection on the object that had it.
        /// </summary>
        protected void BuildRows()
        {
            object selected = GetSelectedObject();
            rebuilding = true;
            BeginUpdate();
            try
            {
                Items.Clear();
                foreach (object row in roots)
                {
                    AddRow(row, 0);
                }
                foreach (ListViewItem item in Items)
                {
                    if (selected != null && item.Tag == selected)
                    {
                        item.Selected = true;
                        item.Focused = true;
                    }
                }
            }
            finally
            {
                EndUpdate();
                rebuilding = false;
            }
            if (selected != null && GetSelectedObject() != selected)
            {
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        private void AddRow(object row, int depth)
        {
            bool canExpand = CanExpand(row);
            ListViewItem item = new ListViewItem();
            item.Tag = row;
            for (int i = 0; i < Columns.Count; i++)
            {
                OLVColumn column = Columns[i] as OLVColumn;
                string text = column == null ? "" : column.GetText(row);
                if (i == 0)
                {
                    text = Indent(depth, canExpand, IsExpanded(row)) + text;
                    item.Text = text;
                }
                else
                {
                    item.SubItems.Add(text);
                }
            }
            Items.Add(item);
            if (canExpand && IsExpanded(row))
            {
                foreach (object child in GetChildren(row))
                {
                    AddRow(child, depth + 1);
                }
            }
        }

        /// <summary>
        /// Four spaces a level, then the expand mark of a row that has one.
        /// </summary>
        internal static string Indent(int depth, bool canExpand, bool expanded)
        {
            return new string(' ', depth * 4) + (canExpand ? (expanded ? "[-] " : "[+] ") : "    ");
        }

        /// <summary>
        /// A press on the list gives it the keyboard, which Mono leaves elsewhere.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!rebuilding)
            {
                base.OnSelectedIndexChanged(e);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ListViewItem item = GetItemAt(e.X, e.Y);
            // Only a double click starts an edit here; ObjectListView also starts one on a click
            // in SingleClick mode and on F2.
            if (item == null || CellEditActivation != CellEditActivateMode.DoubleClick)
                return;
            int left = item.Bounds.Left;
            for (int i = 0; i < Columns.Count; i++)
            {
                OLVColumn column = Columns[i] as OLVColumn;
                if (e.X < left + Columns[i].Width)
                {
                    if (column != null && column.IsEditable)
                        StartCellEdit(item, column, new Rectangle(left, item.Bounds.Top, Columns[i].Width, item.Bounds.Height));
                    return;
                }
                left += Columns[i].Width;
            }
        }

        private void StartCellEdit(ListViewItem item, OLVColumn column, Rectangle bounds)
        {
            editColumn = column;
            editRow = item.Tag;
            editor = new TextBox();
            editor.Text = column.GetText(item.Tag);
            editor.Bounds = bounds;
            editor.KeyDown += EditorKeyDown;
            editor.Leave += delegate { FinishCellEdit(true); };
            Controls.Add(editor);
            editor.Focus();
            editor.SelectAll();
        }

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                FinishCellEdit(e.KeyCode == Keys.Enter);
            }
        }

        private void FinishCellEdit(bool accept)
        {
            TextBox box = editor;
            if (box == null)
                return;
            editor = null;
            // The event is raised only when the edit is accepted, and the text is not written back
            // to the row; ObjectListView also raises it on cancel, with Cancel set, and stores the
            // value itself.
            if (accept && CellEditFinishing != null)
            {
                CellEditFinishing(this, new CellEditEventArgs(editColumn, editRow, box));
            }
            Controls.Remove(box);
            box.Dispose();
            Focus();
        }
    }

    public class TreeListView : ObjectListView
    {
        public delegate bool CanExpandGetterDelegate(object model);

        public delegate IEnumerable ChildrenGetterDelegate(object model);

        // Rows are expanded unless collapsed by hand, so children added later show at once.
        private readonly HashSet<object> collapsed = new HashSet<object>();

        public CanExpandGetterDelegate CanExpandGetter { get; set; }

        public ChildrenGetterDelegate ChildrenGetter { get; set; }

        public void ExpandAll()
        {
            collapsed.Clear();
            BuildRows();
        }

        protected override bool CanExpand(object row)
        {
            return CanExpandGetter != null && ChildrenGetter != null && CanExpandGetter(row);
        }

        protected override bool IsExpanded(object row)
        {
            // ObjectListView's TreeListView starts every branch collapsed, unlike this one.
            return !collapsed.Contains(row);
        }

        protected override IEnumerable GetChildren(object row)
        {
            return ChildrenGetter(row);
        }

        private void Toggle(ListViewItem item, bool expand)
        {
            if (item == null || !CanExpand(item.Tag) || IsExpanded(item.Tag) == expand)
                return;
            if (expand)
                collapsed.Remove(item.Tag);
            else
                collapsed.Add(item.Tag);
            BuildRows();
        }

        /// <summary>
        /// A click on a row's expand mark opens or closes it.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null && e.Button == MouseButtons.Left)
            {
                int depth = item.Text.Length - item.Text.TrimStart(' ').Length;
                int markEnd = TextRenderer.MeasureText(item.Text.Substring(0, Math.Min(item.Text.Length, depth + 3)), Font).Width;
                if (e.X - item.Bounds.Left < markEnd)
                    Toggle(item, !IsExpanded(item.Tag));
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '+' || e.KeyChar == '-')
            {
                Toggle(SelectedItems.Count > 0 ? SelectedItems[0] : null, e.KeyChar == '+');
            }
        }
    }
}
