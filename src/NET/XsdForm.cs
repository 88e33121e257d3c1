/*
 * Shows a tree built from an XML schema in a dockable window that has only one instance, reached
 * through the static Instance and Structure properties. Setting Collection to an XsdTreeModel
 * replaces the tree's root rows with that model's Children. On load, ModelDelegates wires the tree
 * list: SimpleTreeNode<XsdCacheItem> rows expand into their child nodes followed by their
 * attribute entries. The four columns render each row object as its name, its occurrence range or
 * attribute value, an annotation check box, and a list of remark words.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Forms;
using BrightIdeasSoftware;
using ObveTro.NET.Code;
using WeifenLuo.WinFormsUI.Docking;
using ColumnClickEventArgs=BrightIdeasSoftware.ColumnClickEventArgs;
using TreeNode=System.Windows.Forms.TreeNode;
using TreeView=System.Windows.Forms.TreeView;
using ObveTro.NET.Classes;

namespace ObveTro.NET
{
    public partial class XsdForm : DockContent
    {
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.TreeListView treeListView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private BrightIdeasSoftware.OLVColumn olvColumn5;
        /// <summary>
        /// Created on first use of the class; the constructor is private, so every caller shares
        /// this one form through Instance.
        /// </summary>
        private static readonly XsdForm _instance = new XsdForm();
        private OLVColumn olvColumn6;

        #region contructor

        private XsdForm()
        {
            InitializeComponent();
            // Closing the dock panel hides the form instead of disposing it, so the single static
            // instance can be shown again.
            HideOnClose = true;
        }

        #endregion

        #region properties

        /// <summary>
        /// Clears the current roots before adding the new ones, so rows from an earlier model never
        /// remain. A value that is not an XsdTreeModel makes the cast yield null, and reading
        /// Children then throws.
        /// </summary>
        public static IEnumerable Collection { set
        {
            Structure.ClearObjects();
            var model = value as XsdTreeModel;
            Structure.SetObjects(model.Children);
        }}

        private void ProcessModel(IEnumerable value)
        {
        }

        public static XsdForm Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Lets static code such as the Collection setter reach the tree list of the single
        /// instance.
        /// </summary>
        public static TreeListView Structure
        {
            get { return Instance.treeListView1; }
        }

        #endregion

        #region event handlers

        private static string ListSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        private void XsdForm_DockStateChanged(object sender, EventArgs e)
        {
            if (DockState == DockState.Unknown)
            {
                Blank();
            }
        }

        private void XsdForm_Load(object sender, EventArgs e)
        {
            if (MdiParent != null)
            {
                Debug.WriteLine("MdiParent Present");
            }
            else
            {
                Debug.WriteLine("MdiParent Missing");
            }
            // The getters must be installed before ExpandAll, because expanding asks
            // CanExpandGetter and ChildrenGetter which rows have children.
            ModelDelegates();
            treeListView1.ExpandAll();
        }

        
        #endregion

        #region helper functions

        private static TreeListView.CanExpandGetterDelegate canExpandGetter;
        private static BrightIdeasSoftware.TreeListView.ChildrenGetterDelegate childrenGetter;
        private static BrightIdeasSoftware.AspectGetterDelegate elementAspectGetter;
        private static BrightIdeasSoftware.AspectToStringConverterDelegate elementToStringConverter;
        private static BrightIdeasSoftware.AspectGetterDelegate valueAspectGetter;
        private static BrightIdeasSoftware.AspectToStringConverterDelegate valueToStringConverter;
        private static BrightIdeasSoftware.AspectGetterDelegate annotationAspectGetter;
        private static BrightIdeasSoftware.AspectGetterDelegate remarkAspectGetter;
        private static BrightIdeasSoftware.AspectGetterDelegate extraAspectGetter;
        private static BrightIdeasSoftware.AspectToStringConverterDelegate remarkToStringConverter;

        private void treeListView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing '*' expands every node, giving the same fully open view as on load.
            if (e.KeyChar == '*') treeListView1.ExpandAll();
        }

        private void Blank()
        {
        }

        private void ModelDelegates()
        {
            // Only schema element nodes can expand, so attribute entries always appear as leaves.
            Structure.CanExpandGetter = delegate(object x)
                {
                    return (x is SimpleTreeNode<XsdCacheItem>);
                };
            // Child element nodes come first and the node's attributes follow. For example, a node
            // with 2 child elements and 3 attributes shows 5 rows, with the elements on top.
            // CanExpandGetter allows only nodes here, so the ArgumentException branch covers any
            // other object.
            Structure.ChildrenGetter = delegate(object x)
                {
                    if (x is SimpleTreeNode<XsdCacheItem>)
                    {
                        var list = new ArrayList(((SimpleTreeNode<XsdCacheItem>) x).Children);
                        // The column converters below format these attribute entries as
                        // KeyValuePair<string, XsdAttributeItem>.
                        list.AddRange(((SimpleTreeNode<XsdCacheItem>) x).Value.attributes);
                        return list;
                    }
                    else
                        throw new ArgumentException("Should be XsdTreeNode");
                };

            // Each column's aspect is the row object itself, so its string converter can choose
            // the text by the row's type.
            olvColumn1.AspectGetter = delegate(object x)
                {
                    return x;
                };
            // Element nodes show as "<name>" and attributes show their key. Any other object shows
            // its type name.
            olvColumn1.AspectToStringConverter = delegate(object x)
                {
                    if (x is SimpleTreeNode<XsdCacheItem>)
                        return string.Format("<{0}>", ((SimpleTreeNode<XsdCacheItem>) x).Value.name);
                    if (x is KeyValuePair<string, XsdAttributeItem>)
                        return string.Format("{0}", ((KeyValuePair<string, XsdAttributeItem>) x).Key);
                    else
                        return x.GetType().Name;
                };

            olvColumn2.AspectGetter = delegate(object x)
                {
                    return x;
                };
            // An attribute with a non-empty value shows = "value". An element node shows its
            // occurrence range. Attributes without a value and any other rows stay blank.
            olvColumn2.AspectToStringConverter = delegate(object x)
                {
                    if (x is KeyValuePair<string, XsdAttributeItem>
                        && !string.IsNullOrEmpty(((KeyValuePair<string, XsdAttributeItem>) x).Value.value))
                        return string.Format("= \"{0}\"", ((KeyValuePair<string, XsdAttributeItem>) x).Value.value);

                    if (x is SimpleTreeNode<XsdCacheItem>)
                    {
                        var node = ((SimpleTreeNode<XsdCacheItem>) x).Value;
                        // A maximum of Decimal.MaxValue is shown as unbounded: min 1 gives "1.. ∞
                        // ". When min equals max, for example 1 and 1, only "1" is shown.
                        // Otherwise both bounds appear, for example min 0 and max 5 give "0..5".
                        if (node.max == Decimal.MaxValue)
                            return string.Format("{0}..{1}", node.min.ToString(), " ∞ ");
                        if (node.min == node.max)
                            return string.Format("{0}", node.min.ToString());
                        return string.Format("{0}..{1}", node.min.ToString(), node.max.ToString());
                    }
                    return "";
                };
            olvColumn6.AspectGetter = delegate(object x)
                {
                    return x;
                };
            // Returns a bool, which the check-box column draws as ticked when the attribute or
            // element carries a non-empty annotation. Other rows are unticked.
            olvColumn6.AspectGetter = delegate(object x)
                {
                    if (x is KeyValuePair<string, XsdAttributeItem>)
                    {
                        return !string.IsNullOrEmpty(((KeyValuePair<string, XsdAttributeItem>) x).Value.annotation);
                    }
                    if (x is SimpleTreeNode<XsdCacheItem>)
                        return !string.IsNullOrEmpty(((SimpleTreeNode<XsdCacheItem>) x).Value.annotation);
                    return false;
                };

            olvColumn5.AspectGetter = delegate(object x)
                {
                    return x;
                };
            // Builds the remark by appending words, each followed by a space. An attribute gets
            // "Vast " when its FixedValue flag is set and "Enumeratie " when it has listed values.
            // A node gets "Optioneel " when min is 0, "Choice " when ischoice is set, and
            // "Annotatie " when it has an annotation. For example, an optional choice node with an
            // annotation gives "Optioneel Choice Annotatie ".
            olvColumn5.AspectToStringConverter = delegate(object x)
                {
                    string opmerking = "";
                    if (x is KeyValuePair<string, XsdAttributeItem>)
                    {
                        if (((KeyValuePair<string, XsdAttributeItem>) x).Value.IsFlagSet(XsdAttributeFlags.FixedValue))
                            opmerking += "Vast ";
                        if (((KeyValuePair<string, XsdAttributeItem>) x).Value.values.Count > 0)
                            opmerking += "Enumeratie ";
                    }
                    if (x is SimpleTreeNode<XsdCacheItem>)
                    {
                        if (((SimpleTreeNode<XsdCacheItem>) x).Value.min == 0)
                            opmerking += "Optioneel ";
                        if (((SimpleTreeNode<XsdCacheItem>) x).Value.ischoice)
                            opmerking += "Choice ";
                        if (!string.IsNullOrEmpty(((SimpleTreeNode<XsdCacheItem>) x).Value.annotation))
                            opmerking += "Annotatie ";
                    }
                    return opmerking;
                };
        }
        #endregion

        #region member variables

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer component container, which holds the context menu, only on an
            // explicit dispose and not during finalization.
            if( disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region My code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	this.components = new System.ComponentModel.Container();
        	this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
        	this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
        	this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.treeListView1 = new BrightIdeasSoftware.TreeListView();
        	this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
        	this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
        	this.olvColumn6 = new BrightIdeasSoftware.OLVColumn();
        	this.olvColumn5 = new BrightIdeasSoftware.OLVColumn();
        	this.contextMenuStrip1.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.treeListView1)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// contextMenuStrip1
        	// 
        	this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItem1,
				this.cancelToolStripMenuItem});
        	this.contextMenuStrip1.Name = "contextMenuStrip1";
        	this.contextMenuStrip1.Size = new System.Drawing.Size(123, 32);
        	// 
        	// toolStripMenuItem1
        	// 
        	this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        	this.toolStripMenuItem1.Size = new System.Drawing.Size(119, 6);
        	// 
        	// cancelToolStripMenuItem
        	// 
        	this.cancelToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        	this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
        	this.cancelToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
        	this.cancelToolStripMenuItem.Text = "Cancel";
        	// 
        	// treeListView1
        	// 
        	this.treeListView1.AllColumns.Add(this.olvColumn1);
        	this.treeListView1.AllColumns.Add(this.olvColumn2);
        	this.treeListView1.AllColumns.Add(this.olvColumn6);
        	this.treeListView1.AllColumns.Add(this.olvColumn5);
        	this.treeListView1.CellEditActivation = BrightIdeasSoftware.ObjectListView.CellEditActivateMode.DoubleClick;
        	this.treeListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.olvColumn1,
			this.olvColumn2,
			this.olvColumn6,
			this.olvColumn5});
        	this.treeListView1.ContextMenuStrip = this.contextMenuStrip1;
        	this.treeListView1.Cursor = System.Windows.Forms.Cursors.Default;
        	this.treeListView1.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.treeListView1.FullRowSelect = true;
        	this.treeListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        	this.treeListView1.HideSelection = false;
        	this.treeListView1.IsSimpleDragSource = true;
        	this.treeListView1.Location = new System.Drawing.Point(0, 0);
        	this.treeListView1.MultiSelect = false;
        	this.treeListView1.Name = "treeListView1";
        	this.treeListView1.OwnerDraw = true;
        	this.treeListView1.SelectedColumnTint = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(226)))), ((int)(((byte)(226)))), ((int)(((byte)(226)))));
        	this.treeListView1.ShowGroups = false;
        	this.treeListView1.ShowImagesOnSubItems = true;
        	this.treeListView1.Size = new System.Drawing.Size(744, 253);
        	this.treeListView1.TabIndex = 1;
        	this.treeListView1.UseCompatibleStateImageBehavior = false;
        	this.treeListView1.UseSubItemCheckBoxes = true;
        	this.treeListView1.View = System.Windows.Forms.View.Details;
        	this.treeListView1.VirtualMode = true;
        	this.treeListView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeListView1_KeyPress);
        	// 
        	// olvColumn1
        	// 
        	this.olvColumn1.AspectName = "";
        	this.olvColumn1.HeaderFont = null;
        	this.olvColumn1.IsEditable = false;
        	this.olvColumn1.Text = "element";
        	this.olvColumn1.Width = 200;
        	// 
        	// olvColumn2
        	// 
        	this.olvColumn2.AspectName = "";
        	this.olvColumn2.HeaderFont = null;
        	this.olvColumn2.IsEditable = false;
        	this.olvColumn2.Text = "waarde / aantal";
        	this.olvColumn2.Width = 120;
        	// 
        	// olvColumn6
        	// 
        	this.olvColumn6.CheckBoxes = true;
        	this.olvColumn6.HeaderFont = null;
        	this.olvColumn6.IsEditable = false;
        	this.olvColumn6.Text = "annotatie";
        	this.olvColumn6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        	this.olvColumn6.TriStateCheckBoxes = true;
        	// 
        	// olvColumn5
        	// 
        	this.olvColumn5.HeaderFont = null;
        	this.olvColumn5.IsEditable = false;
        	this.olvColumn5.Text = "opmerkingen";
        	this.olvColumn5.Width = 88;
        	// 
        	// XsdForm
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.ClientSize = new System.Drawing.Size(744, 253);
        	this.Controls.Add(this.treeListView1);
        	this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        	this.Name = "XsdForm";
        	this.Text = "XML Schema";
        	this.Load += new System.EventHandler(this.XsdForm_Load);
        	this.DockStateChanged += new System.EventHandler(this.XsdForm_DockStateChanged);
        	this.contextMenuStrip1.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.treeListView1)).EndInit();
        	this.ResumeLayout(false);
        }
        #endregion // My code

        #endregion
    }
}
