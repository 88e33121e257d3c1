/*
 * Shows an XML document as an editable tree in one dockable window, with the document's shape
 * taken from an XSD schema. Setting Model reads and compiles the schema file. ProcessModel then
 * walks the schema into the schema tree in Classes.Data.XsdModel, builds one add-menu entry per
 * schema node, and creates the mandatory elements of a new document in Classes.Data.XmlModel,
 * which is bound to the tree view. While the user edits, the context menu decides which children
 * may be added or removed and which moves are allowed by looking up each XML node's schema node by
 * path. Selecting a row opens the properties editor and writes the schema occurrence data to the
 * status bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET {
   public partial class StructureForm : DockContent {
      /// <summary>
      /// The only instance, created when the class is first used. The constructor is private, so
      /// Instance, Structure and Collection all work on this one form.
      /// </summary>
      private static readonly StructureForm _instance = new StructureForm();
      private static string ListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
      /// <summary>
      /// Holds the value last given to Model; ProcessModel reads it back through Model to open the
      /// schema reader.
      /// </summary>
      private string fModel;
      BrightIdeasSoftware.OLVColumn olvColumn1;
      BrightIdeasSoftware.OLVColumn olvColumn2;
      BrightIdeasSoftware.OLVColumn olvColumn3;
      BrightIdeasSoftware.TreeListView treeListView1;
      private ContextMenuStrip contextMenuStrip1;
      private ToolStripMenuItem addToolStripMenuItem;
      private ToolStripMenuItem remToolStripMenuItem;
      private ToolStripSeparator toolStripMenuItem1;
      private ToolStripMenuItem cancelToolStripMenuItem;
      private BrightIdeasSoftware.OLVColumn olvColumn4;
      private ToolStripMenuItem omhoogToolStripMenuItem;
      private ToolStripMenuItem omlaagToolStripMenuItem;
      private ToolStripSeparator toolStripMenuItem2;

      private StructureForm() {
         InitializeComponent();
         // Closing the dock window only hides it, so the single instance and its tree stay usable
         // afterwards.
         this.HideOnClose = true ;
      }

      /// <summary>
      /// Replaces every row of the singleton's tree view with the given top-level objects; the rows
      /// are cleared first, so nothing from an earlier model stays.
      /// </summary>
      public static IEnumerable Collection {
         set {
            Structure.ClearObjects();
            Structure.SetObjects( value );
         }
      }

      public static StructureForm Instance {
         get { return _instance; }
      }

      public static BrightIdeasSoftware.TreeListView Structure {
         get { return Instance.treeListView1; }
      }

      /// <summary>
      /// Reading returns the stored value; writing reloads the schema and rebuilds both models, the
      /// add menu and the view.
      /// </summary>
      public string Model {
         get { return fModel; }
         set { ProcessModel( value ); }
      }

      private void DoAddXmlTreeNode(
         object sender ,
         EventArgs   e
         ) {
         // The Tag set in DoAddMenuItem holds the schema path of the element to add; the casts
         // expect a menu item whose Tag is a string.
         DoAddXmlTreeNode( ( string ) ( ( ToolStripMenuItem ) sender ).Tag );
      }

      public static void OnValidationCallback(
         object                    sender ,
         System.Xml.Schema.ValidationEventArgs args
         ) {
         // Schema warnings go to Trace.Fail and errors to Debug.Fail; Debug.Fail is called only in
         // builds with DEBUG defined.
         if ( args.Severity == XmlSeverityType.Warning ) {
            Trace.Fail( "Warning" , args.Message );
         } else if ( args.Severity == XmlSeverityType.Error ) {
            Debug.Fail( "Error" , args.Message );
         }
      }

      private void StructureForm_DockStateChanged(
          object sender ,
          EventArgs e
          ) {
         if ( DockState == DockState.Unknown ) {
            Blank();
         }
      }

      private void StructureForm_Load(
          object sender ,
          EventArgs e
          ) {
         if ( MdiParent != null ) {
            Debug.WriteLine( "MdiParent Present" );
         }
         else {
            Debug.WriteLine( "MdiParent Missing" );
         }
         // Installs the tree and column delegates that the view uses to expand rows and render
         // cells.
         ModelDelegates();
      }

      private void contextMenuStrip1_Opening(
         object              sender ,
         System.ComponentModel.CancelEventArgs e
         ) {
         // The menu state is only recomputed when it opens over a TreeListView; otherwise the
         // items keep their state from the last opening.
         if ( typeof( BrightIdeasSoftware.TreeListView ).IsInstanceOfType( ( ( ContextMenuStrip ) sender ).SourceControl ) ) {
            BrightIdeasSoftware.TreeListView sourceControl = ( BrightIdeasSoftware.TreeListView ) ( ( ContextMenuStrip ) sender ).SourceControl;
            SimpleTreeNode<XmlCacheItem>     xtn = ( SimpleTreeNode<XmlCacheItem> ) sourceControl.GetSelectedObject();
            if ( xtn != null ) {
               Debug.WriteLine( "+" + xtn.Path , "Trace" );
               string path = xtn.Path;
               // Starts with the add menu disabled and every add entry hidden; the checks below
               // show only the allowed entries, and add is enabled as soon as one is shown.
               addToolStripMenuItem.Enabled = false;
               foreach ( ToolStripItem item in addToolStripMenuItem.DropDownItems) {
                  item.Visible = false ;
               }
               // n counts the selection and its siblings that share its schema path, so it is the
               // number of copies of this element under the parent; for a node without a parent it
               // stays 0.
               int n = 0;
               if ( xtn.Parent != null ) {
                  foreach ( SimpleTreeNode<XmlCacheItem> xmlnode in xtn.Parent.Children ) {
                     if ( xmlnode.Path == path ) {
                        n++;
                     }
                  }
               }
               // Only the children that stand in a choice count against the choice's maxOccurs.
               int chosen = 0;
               // For example, if the selection has children a, b and c and only b and c are choice
               // members in the schema, chosen is 2.
               foreach ( SimpleTreeNode<XmlCacheItem> xmlnode in xtn.Children ) {
                  SimpleTreeNode<XsdCacheItem> xsdnode = Classes.Data.XsdModel.NodeByPath( xmlnode.Path );
                  if ( xsdnode != null && xsdnode.Value.ischoice ) {
                     chosen++;
                  }
               }

               // Checks every schema node for which IsChildOf holds against the selected node's
               // path, so only elements allowed under the selection are considered.
               foreach ( SimpleTreeNode<XsdCacheItem> childNode in Classes.Data.XsdModel ) {
                  if (childNode.IsChildOf(path))
                  {
                     // p is how many copies of this schema child already exist under the
                     // selection.
                     int p = 0;
                     foreach (SimpleTreeNode<XmlCacheItem> xmlnode in xtn.Children)
                     {
                        if (xmlnode.Path == childNode.Path)
                        {
                           p++;
                        }
                     }
                     // An element not yet present is offered without checking its own max; only
                     // the choice limit can hide it.
                     if (p == 0)
                     {
                        foreach (ToolStripItem item in addToolStripMenuItem.DropDownItems)
                        {
                           if ((string)item.Tag == childNode.Path)
                           {
                              bool visible = true ;
                              // For a choice member the limit is the number of choice members
                              // already present under the selection compared with the choice's
                              // maxOccurs, and this limit is applied whatever the element's own
                              // count is.
                              if ( childNode.Value.ischoice ) {
                                 visible = chosen < childNode.Value.maxchoice ;
                              }
                              if (visible) {
                                 addToolStripMenuItem.Enabled = true;
                                 item.Visible = true;
                              }
                              Console.WriteLine("Enabled {0}", childNode.Path);
                           }
                       }
                     }
                     else
                     {
                        // An element already present is offered only while its copies stay below
                        // the schema max: with two copies and max 3 it is shown, with max 2 it
                        // stays hidden.
                        XsdCacheItem found = Classes.Data.XsdModel.NodeByPath(childNode.Path).Value;
                        if (found != null)
                        {
                           Console.WriteLine("Found {0} {1} times", childNode.Path, p.ToString());
                           if (found.max > p)
                           {
                              foreach (ToolStripItem item in addToolStripMenuItem.DropDownItems)
                              {
                                 if ((string)item.Tag == childNode.Path)
                                 {
                                    bool visible = true ;
                                    if ( childNode.Value.ischoice ) {
                                       visible = chosen < childNode.Value.maxchoice ;
                                    }
                                    if (visible) {
                                       addToolStripMenuItem.Enabled = true;
                                       item.Visible = true;
                                    }
                                       Console.WriteLine("Enabled {0}", childNode.Path);
                                    }
                              }
                           }
                        }
                     }
                  }
               }
               // Moving up is offered only when a previous node exists and its schema node is a
               // choice member or has the same element name as the selection, so ordinary sequence
               // members keep their schema order.
               omhoogToolStripMenuItem.Enabled = false;
               SimpleTreeNode<XmlCacheItem> prv = xtn.Prev();
               if ( prv != null ) {
                  XsdCacheItem itm = Classes.Data.XsdModel.NodeByPath(prv.Path).Value;
                  omhoogToolStripMenuItem.Enabled =
                     prv != null &&
                     ( itm.ischoice || xtn.Value.name == itm.name )
                  ;
               }
               // Same rule as for moving up, checked against the next node.
               omlaagToolStripMenuItem.Enabled = false;
               SimpleTreeNode<XmlCacheItem> nxt = xtn.Next();
               if ( nxt != null ) {
                  XsdCacheItem              itm = Classes.Data.XsdModel.NodeByPath(nxt.Path).Value;
                  omlaagToolStripMenuItem.Enabled =
                     nxt != null &&
                     ( itm.ischoice || xtn.Value.name == itm.name )
                  ;
               }
               // Removing is allowed only while more copies exist than the schema minimum: with
               // min 1 it is enabled at n = 2 and disabled at n = 1. A node without a parent has n
               // = 0, and a minimum of 0 or more is never below it, so such a node can't be
               // removed here.
               XsdCacheItem selected = Classes.Data.XsdModel.NodeByPath(path).Value;
               if (selected != null)
               {
                  remToolStripMenuItem.Enabled = selected.min < n;
               }
               else
               {
                  remToolStripMenuItem.Enabled = false;
               }
            }
            else {
               // With no selection both tests are false, so all four items end up disabled.
               addToolStripMenuItem.Enabled = ( xtn != null );
               remToolStripMenuItem.Enabled = ( xtn != null );
               omhoogToolStripMenuItem.Enabled = false ;
               omlaagToolStripMenuItem.Enabled = false ;
            }
         }
      }

      private void remToolStripMenuItem_Click(
          object sender ,
          EventArgs e
          ) {
         SimpleTreeNode<XmlCacheItem> xtn = ( SimpleTreeNode<XmlCacheItem> ) Structure.SelectedObject;
         if ( xtn != null ) {
            DoDeleteTreeNodes( xtn );
         }
      }

      private void treeListView1_SelectedIndexChanged(
          object sender ,
          EventArgs e
          ) {
         // A selected row opens its editor and shows the schema name, the occurrence range, the
         // path, whether it is a choice member and the node Id. With no selection the editor is
         // removed and the status bar is cleared.
         SimpleTreeNode<XmlCacheItem> xtn = ( SimpleTreeNode<XmlCacheItem> ) ( ( BrightIdeasSoftware.TreeListView ) sender ).GetSelectedObject();
         if ( xtn != null ) {
            Console.WriteLine("Selected {0}", xtn.Path);
            PropertiesForm.Instance.CreateEditor( xtn );
            SimpleTreeNode<XsdCacheItem> xsn = Classes.Data.XsdModel.NodeByPath(xtn.Path);
            if ( xsn != null ) {
               // System.Xml.Schema reports an unbounded maxOccurs as Decimal.MaxValue, which is
               // shown as ∞.
               Program.MainForm.StatusBarText( "{0} - occurs({1}..{2}) - path='{3}' - Choice={4} - Id={5}" ,
                  xsn.Value.name,
                  xsn.Value.min,
                  ( xsn.Value.max == Decimal.MaxValue ? "∞" : xsn.Value.max.ToString() ),
                  xsn.Path ,
                  xsn.Value.ischoice.ToString() ,
                  xtn.Id
                  );
            }
            else {
               Program.MainForm.StatusBarText( "**error**" );
            }
         }
         else {
            PropertiesForm.Instance.RemoveEditor();
            Program.MainForm.StatusBarText( "" );
         }
      }

      private void treeListView1_CellEditFinishing(
          object sender ,
          BrightIdeasSoftware.CellEditEventArgs e
          ) {
         // Only the first column is edited, and its text is stored in the node's titel attribute.
         if ( e.Column.Index == 0 && e.RowObject is SimpleTreeNode<XmlCacheItem> ) {
            SimpleTreeNode<XmlCacheItem> xtn = ( SimpleTreeNode<XmlCacheItem> ) e.RowObject;
            SimpleTreeNode<XsdCacheItem> xsn = Classes.Data.XsdModel.NodeByPath(xtn.Path);
            // The edit is stored only when the schema declares titel. DoTraverseParticle sets
            // TrimBlanks for the string, Name and text types, and for those the edited text is
            // trimmed.
            if ( xsn.Value.attributes.ContainsKey( "titel" ) ) {
               if ( xsn != null && xsn.Value.attributes[ "titel" ].IsFlagSet( XsdAttributeFlags.TrimBlanks ) ) {
                  // trim white ruimte
                  xtn.Value.attributes[ "titel" ].value = e.Control.Text.Trim();
               }
               else {
                  xtn.Value.attributes[ "titel" ].value = e.Control.Text;
               }
               // Redraws the row so the first column shows the new titel.
               Structure.RefreshObject( Structure.SelectedObject );
            }
         }
      }

      private void omhoogToolStripMenuItem_Click(
         object   sender ,
         EventArgs e
         ){
         SimpleTreeNode<XmlCacheItem> xtn = ( SimpleTreeNode<XmlCacheItem> ) Structure.GetSelectedObject();
         SimpleTreeNode<XmlCacheItem> prv = xtn.Prev() ;
         // The parent check keeps the swap inside one child list; without a previous node, or when
         // it has a different parent, nothing happens.
         if ( xtn != null && prv != null && xtn.Parent == prv.Parent ) {
            SimpleTreeNode<XmlCacheItem> parent = xtn.Parent;
            // Swaps the two children by their positions, then refreshes the parent so its
            // reordered children are redrawn.
            parent.Children.Swap( xtn.ChildIndex , prv.ChildIndex );
            Structure.RefreshObject( parent );
         }
      }

      private void omlaagToolStripMenuItem_Click(
         object   sender ,
         EventArgs e
         ){
         SimpleTreeNode<XmlCacheItem> xtn = ( SimpleTreeNode<XmlCacheItem> ) Structure.GetSelectedObject();
         SimpleTreeNode<XmlCacheItem> nxt = xtn.Next() ;
         // Same as moving up, using the next node inside the same parent.
         if ( xtn != null && nxt != null && xtn.Parent == nxt.Parent ) {
            SimpleTreeNode<XmlCacheItem> parent = xtn.Parent;
            parent.Children.Swap( xtn.ChildIndex , nxt.ChildIndex );
            Structure.RefreshObject( parent );
         }
      }

      /// <summary>
      /// Called by ProcessModel before the entries are rebuilt, so entries from an earlier schema
      /// don't stay.
      /// </summary>
      public void ClearPopupMenu() {
         addToolStripMenuItem.DropDownItems.Clear();
      }

      public void DoAddMenuItem(
         SimpleTreeNode<XsdCacheItem> xsdnode
         ) {
         // Every schema node gets an entry, with its element name as text and name and its path as
         // Tag; the Opening handler later hides those that don't fit the selection.
         int idx = addToolStripMenuItem.DropDownItems.Add( new ToolStripMenuItem( xsdnode.Value.name , null , null , xsdnode.Value.name ) );
         addToolStripMenuItem.DropDownItems[idx].Tag = xsdnode.Path;
         addToolStripMenuItem.DropDownItems[idx].Click += DoAddXmlTreeNode;
      }

      public void DoAddXmlTreeNode(
         string path
         ) {
         // Adds the element for the given schema path, with its mandatory descendants, under the
         // selected node; without a selection, or when the path has no schema node, nothing
         // happens.
         SimpleTreeNode<XmlCacheItem> xtn = ( SimpleTreeNode<XmlCacheItem> ) Structure.GetSelectedObject();
         SimpleTreeNode<XsdCacheItem> xsd = Classes.Data.XsdModel.NodeByPath(path);
         if ( xtn != null && xsd != null ) {
            DoAddXmlModelNodes( xsd , xtn );
            Structure.RefreshObject( xtn );
         }
      }

      private void Blank() {
      }

      /// <summary>
      /// Adds one XML node for a schema node and then, recursively, the copies that its schema
      /// children require. With a null parent the new node replaces the value of the XML root.
      /// </summary>
      private void DoAddXmlModelNodes(
         SimpleTreeNode<XsdCacheItem>  childNode ,
         SimpleTreeNode<XmlCacheItem>  parentNode
         ) {
         // Stays -1 when no existing sibling comes before the new element in schema order, which
         // puts the new node first.
         int idx = -1;
         SimpleTreeNode<XmlCacheItem> newNode = null;

         if ( parentNode != null ) {
            // The new node goes after the last existing child that comes no later in schema order.
            // A choice member being added also skips past other choice members. Example with
            // schema order a, b, c and children a, c: adding b sets idx to 0 at a, then breaks at
            // c, so b is inserted at 1, giving a, b, c.
            foreach ( SimpleTreeNode<XmlCacheItem> xmlnode in parentNode.Children ) {
               SimpleTreeNode<XsdCacheItem> xsdnode = Classes.Data.XsdModel.NodeByPath(xmlnode.Path);
               if ( xsdnode.ChildIndex > childNode.ChildIndex ) {
                  if ( ! childNode.Value.ischoice || xsdnode.Value.ischoice != childNode.Value.ischoice ) {
                     break;
                  }
               }
               idx = xmlnode.ChildIndex;
            }
            // Appends when idx points at the last child; for an empty parent, idx -1 equals Count
            // - 1 = -1, so the node is appended.
            if ( idx >= parentNode.Children.Count - 1 ) {
               newNode = parentNode.Children.Add( new XmlCacheItem( childNode.Value.name , new XmlAttributes( childNode.Value.attributes ) ) );
            }
            else {
               newNode = parentNode.Children.Insert( idx + 1 , new XmlCacheItem( childNode.Value.name , new XmlAttributes( childNode.Value.attributes ) ) );
            }
         }
         else {
            // Each new node gets new XmlAttributes built from the schema node's attribute
            // definitions.
            Classes.Data.XmlModel.Root.Value = new XmlCacheItem( childNode.Value.name , new XmlAttributes( childNode.Value.attributes ) );
            newNode = Classes.Data.XmlModel.Root;
         }
         // The count of mandatory copies comes from each schema child's min, so a child with min 0
         // is not created and one with min 2 is created twice. Of a choice only the first member
         // with a min is created, since the choice takes one of its members.
         bool chosen = false;
         foreach ( SimpleTreeNode<XsdCacheItem> xsdnode in childNode.Children ) {
            // Once a choice member with a minimum has been created, later choice members are
            // skipped.
            if ( xsdnode.IsChildOf( childNode.Path ) && ! ( chosen && xsdnode.Value.ischoice ) ) {
               for ( int i = 0 ; i < xsdnode.Value.min ; i++ ) {
                  DoAddXmlModelNodes( xsdnode , newNode );
               }
               chosen |= xsdnode.Value.ischoice && xsdnode.Value.min > 0 ;
            }
         }
      }

      private void DoDeleteTreeNodes(
         SimpleTreeNode<XmlCacheItem>  xtn
         ) {
         // A node with a parent is removed from its parent's children, and the parent is
         // refreshed.
         if ( xtn.Parent != null ) {
            SimpleTreeNode<XmlCacheItem> xmlnode = xtn.Parent;
            xmlnode.Children.Remove( xtn );
            Structure.RefreshObject( xmlnode );
         }
         else {
            // The root has no parent, so its value is cleared and the view is emptied.
            Classes.Data.XmlModel.Root.Value = null;
            Structure.ClearObjects();
         }
      }

      /// <summary>
      /// Turns one schema particle into schema-tree nodes under node. An element becomes a child
      /// node whose path extends path, and a sequence, choice or all passes each of its members
      /// through with the same path and parent.
      /// </summary>
      private void DoTraverseParticle(
         XmlSchemaParticle particle ,
         string            path ,
         SimpleTreeNode<XsdCacheItem> node
         ) {
         // Documentation text from the particle's annotation is joined into doc; when there is no
         // documentation, doc stays null.
         string doc = null;
         Debug.Indent();
         if ( particle.Annotation != null ) {
            foreach ( XmlSchemaObject o1 in particle.Annotation.Items) {
               if ( o1 is XmlSchemaDocumentation ) {
                  foreach ( XmlNode xn in ( ( XmlSchemaDocumentation ) o1 ).Markup ) {
                     doc += xn.InnerText;
                  }
               }
            }
         }
         if ( particle is XmlSchemaElement ) {
            XmlSchemaElement       element = ( XmlSchemaElement ) particle;
            XmlSchemaType          type = element.ElementSchemaType;
            XmlSchemaComplexType   complex = type as XmlSchemaComplexType;
            XsdAttributes          attributes = new XsdAttributes();
            // After compilation AttributeUses holds the attributes of the complex type. Each one
            // becomes an XsdAttributeItem with a data type, editor, flags, pick list, default and
            // documentation.
            if ( complex != null && complex.AttributeUses.Count > 0 ) {
               IDictionaryEnumerator enumerator = complex.AttributeUses.GetEnumerator();
               while ( enumerator.MoveNext() ) {
                  XmlSchemaAttribute attribute = ( XmlSchemaAttribute ) enumerator.Value;
                  XsdAttributeFlags flags = XsdAttributeFlags.None;
                  XsdAttributeEditor editor = XsdAttributeEditor.Auto;
                  StringCollection picklist = new StringCollection();
                  string datatype = typeof( string ).FullName;
                  // The switch uses only the local name of the attribute's type; types not listed
                  // keep the string data type and the Auto editor unless the default branch finds
                  // enumerations.
                  switch ( attribute.SchemaTypeName.Name ) {
                     case "string":
                        datatype = typeof( string ).FullName;
                        flags |= XsdAttributeFlags.TrimBlanks;
                        break ;
                     case "Name":
                        datatype = typeof( string ).FullName;
                        flags |= XsdAttributeFlags.NoWhiteSpace | XsdAttributeFlags.TrimBlanks;
                        break;
                     case "int" :
                        datatype = typeof( int ).FullName;
                        break;
                     case "boolean":
                        datatype = typeof( bool ).FullName;
                        break;
                     case "float" :
                     case "double" :
                        datatype = typeof( double ).FullName;
                        break;
                     case "stringlist" :
                        datatype = typeof( StringCollection ).AssemblyQualifiedName;
                        editor = XsdAttributeEditor.ArrayofString ;
                        break;
                     case "text" :
                        datatype = typeof( string ).FullName;
                        editor = XsdAttributeEditor.MultiLine ;
                        flags |= XsdAttributeFlags.TrimBlanks;
                        break;
                     case "filename" :
                        datatype = typeof( string ).FullName;
                        editor = XsdAttributeEditor.Filename ;
                        break;
                     case "html" :
                        datatype = "ObveTro.NET.XmlCacheItem";
                        editor = XsdAttributeEditor.Html ;
                        break;
                     default :
                        // A type that isn't listed and isn't defined inline is only written to the
                        // debug output, and it stays a plain string.
                        if ( attribute.SchemaType == null ) {
                           // fout in xsd schema
                           Debug.Print("Error: Unsupported Type '{0}' in '{1} ({2})'",attribute.SchemaTypeName.Name,element.Name,attribute.Name);
                        }
                        else if ( attribute.SchemaType.Content is XmlSchemaSimpleTypeRestriction ) {
                           foreach ( XmlSchemaObject xscenum in ( ( XmlSchemaSimpleTypeRestriction ) attribute.SchemaType.Content ).Facets) {
                              // Only enumeration facets make a pick list; a restriction by length,
                              // pattern or another facet alone stays a plain string.
                              XmlSchemaEnumerationFacet enumeratie = xscenum as XmlSchemaEnumerationFacet ;
                              if ( enumeratie != null ) {
                                 datatype = "ObveTro.NET.XmlCacheItem";
                                 editor = XsdAttributeEditor.Enumeration ;
                                 picklist.Add( enumeratie.Value );
                              }
                           }
                        }
                        break ;
                  }

                  string defval = "";
                  // A fixed value takes precedence over a default and also sets the FixedValue
                  // flag; with neither, the default is "".
                  if ( attribute.FixedValue != null ) {
                     defval = attribute.FixedValue;
                     flags |= XsdAttributeFlags.FixedValue;
                  }
                  else if ( attribute.DefaultValue != null ) {
                     defval = attribute.DefaultValue;
                  }

                  string doc1 = null;
                  if ( attribute.Annotation != null ) {
                     foreach ( XmlSchemaObject o1 in attribute.Annotation.Items) {
                        if ( o1 is XmlSchemaDocumentation ) {
                           foreach ( XmlNode xn in ( ( XmlSchemaDocumentation ) o1 ).Markup ) {
                              doc1 += xn.InnerText;
                           }
                        }
                     }
                  }
                  attributes.Add(attribute.Name, new XsdAttributeItem( attribute.Name , defval , datatype , flags , picklist , editor , doc1 ));
               }
            }
            // Only elements without a ref are added; an element reference is skipped, together
            // with its attributes.
            if ( element.RefName.IsEmpty ) {
               string xpath = "";
               if ( path == "" ) {
                  xpath = element.Name;
               }
               else {
                  // Paths join element names with the platform directory separator, and a
                  // top-level element's path is just its name. These are the strings NodeByPath
                  // and the menu Tags compare.
                  xpath = path + Path.DirectorySeparatorChar + element.Name;
               }
               // For a member of a choice, the choice's maxOccurs is stored with it. The add menu
               // uses that value to limit the number of choice members under a node. Non-choice
               // elements store 0.
               XsdCacheItem item = new XsdCacheItem( element.Name , element.MinOccurs , element.MaxOccurs , element.GetHashCode() , element.Parent is XmlSchemaChoice ? ( ( XmlSchemaChoice ) element.Parent ).MaxOccurs : 0 , attributes );
               SimpleTreeNode<XsdCacheItem> me = null;

               // maak wortel node aan
               if ( Classes.Data.XsdModel.Root.Value == null ) {
                  // maak wortel node aan
                  Classes.Data.XsdModel.Root.Value = new XsdCacheItem( "Root" , 1 , 1 , 0 , 1 , new XsdAttributes() );
                  node = Classes.Data.XsdModel.Root;
               }

               me = node.Children.Add(item);
               // When doc stayed null it still differs from "", so annotation is set to null in
               // that case.
               if ( doc != "" ) {
                  me.Value.annotation = doc;
                  doc = "";
               }
               // Only anonymous complex types are descended into; an element of a named complex
               // type gets no child nodes.
               if ( complex != null && complex.Name == null ) {
                  DoTraverseParticle( complex.ContentTypeParticle , xpath , me );
               }
            }
         }
         else if ( particle is XmlSchemaGroupBase ) {
            // Group members are added to the same node with the same path, so elements in a
            // sequence or choice become children of the enclosing element.
            XmlSchemaGroupBase group = particle as XmlSchemaGroupBase;
            foreach ( XmlSchemaObject o1 in group.Items) {
               XmlSchemaParticle xsdparticle = ( XmlSchemaParticle ) o1 ;
               DoTraverseParticle( xsdparticle , path , node );
            }
         }
         Debug.Unindent();
      }

      private void DoTraverseSchema(
         XmlSchema xs
         ) {
         // Each global element of the compiled schema is walked from an empty path with the
         // XsdModel tree as parent.
         foreach ( XmlSchemaElement element in xs.Elements.Values ) {
            DoTraverseParticle( element , "" , Classes.Data.XsdModel );
         }
      }

      /// <summary>
      /// Rows are SimpleTreeNode&lt;XmlCacheItem&gt; objects. A row can be expanded when it has
      /// children, and asking for the children of any other kind of object throws.
      /// </summary>
      private void ModelDelegates(){
         Structure.CanExpandGetter = delegate( object x ) {
            bool result;
            if ( x is SimpleTreeNode<XmlCacheItem> ) {
               result = ( ( SimpleTreeNode<XmlCacheItem> ) x ).Children.Count != 0;
            }
            else
               result = false;
            return result;
         };
         Structure.ChildrenGetter = delegate( object x ) {
            IEnumerable result;
            if ( x is SimpleTreeNode<XmlCacheItem> ) {
               result = ( ( SimpleTreeNode<XmlCacheItem> ) x ).Children;
            }
            else
               throw new ArgumentException( "Should be XmlTreeNode" );
            return result;
         };
         // Each column's aspect is the row node itself, so its string converter can read the node
         // directly.
         olvColumn1.AspectGetter = delegate( object x ) {
            return x;
         };
         // Shows the titel attribute, or the element name in brackets when there is no titel or it
         // is blank.
         olvColumn1.AspectToStringConverter = delegate( object x ) {
            if ( x is SimpleTreeNode<XmlCacheItem> ) {
               if ( ( ( SimpleTreeNode<XmlCacheItem> ) x ).Value.attributes.ContainsKey( "titel" ) ) {
                  if ( ( ( SimpleTreeNode<XmlCacheItem> ) x ).Value.attributes[ "titel" ].value.Trim() == "" ) {
                     return "[" + ( ( SimpleTreeNode<XmlCacheItem> ) x ).Value.name + "]";
                  }
                  else {
                     return ( ( SimpleTreeNode<XmlCacheItem> ) x ).Value.attributes[ "titel" ].value;
                  }
               }
               else {
                  return "[" + ( ( SimpleTreeNode<XmlCacheItem> ) x ).Value.name + "]";
               }
            }
            else
               return "error";
         };
         olvColumn2.AspectGetter = delegate( object x ) {
            return x;
         };
         olvColumn2.AspectToStringConverter = delegate( object x ) {
            if ( x is SimpleTreeNode<XmlCacheItem> ) {
               return ( ( SimpleTreeNode<XmlCacheItem> ) x ).Value.name;
            }
            else
               throw new ArgumentException( "Should be XmlTreeNode" );
         };
         olvColumn3.AspectGetter = delegate( object x ) {
            return x;
         };
         // Example: min 1 and max 1 gives "1", min 0 and max 3 gives "0..3", and min 0 unbounded
         // gives "0.. ∞ ".
         olvColumn3.AspectToStringConverter = delegate( object x ) {
            if ( x is SimpleTreeNode<XmlCacheItem> ) {
               XsdCacheItem xsdnode = Classes.Data.XsdModel.NodeByPath(( ( SimpleTreeNode<XmlCacheItem> ) x ).Path).Value;
               if ( xsdnode.max == Decimal.MaxValue ) {
                  return string.Format( "{0}..{1}" , xsdnode.min.ToString() , " ∞ " );
               }
               else if ( xsdnode.min == xsdnode.max ) {
                  return string.Format( "{0}" , xsdnode.min.ToString() );
               }
               else {
                  return string.Format( "{0}..{1}" , xsdnode.min.ToString() , xsdnode.max.ToString() );
               }
            }
            else
               return "error";
         };
         olvColumn4.AspectGetter = delegate( object x ) {
            return x;
         };
         // The check box is ticked when the schema minimum is 0, meaning the element is optional.
         // A row that isn't an XML node shows the indeterminate state.
         olvColumn4.AspectGetter = delegate( object x ) {
            if ( x is SimpleTreeNode<XmlCacheItem> ) {
               XsdCacheItem found = Classes.Data.XsdModel.NodeByPath(((SimpleTreeNode<XmlCacheItem>)x).Path).Value;
               if ( found.min == 0 ) {
                  return true ;
               }
               else
                  return false ;
            }
            else
               return CheckState.Indeterminate ;
         };
      }

      void ProcessModel(
         string value
         ) {
         // The order matters. The view and both models are cleared and the add menu is emptied
         // before the schema is read, so nothing from the previous model remains.
         fModel = value;
         Collection = null;
         string path = "pimv2" ;
         Classes.Data.XsdModel.Clear();
         Classes.Data.XsdModel.Root.Value = null ;
         Classes.Data.XmlModel.Clear();
         Classes.Data.XmlModel.Root.Value = null ;
         Instance.ClearPopupMenu();
         XmlReaderSettings settings = new XmlReaderSettings();
         XmlSchema xsd;
         // The value stored in fModel is opened as the schema source; with XmlResolver null the
         // reader resolves no external resources.
         using ( XmlTextReader reader = new XmlTextReader( Model ) { XmlResolver = null } ) {
            // "pimv2" is passed to XmlSchemaSet.Add as the target namespace argument.
            xsd = settings.Schemas.Add( path , reader );
         }
         settings.ValidationType = ValidationType.Schema;
         settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler( OnValidationCallback );
         settings.Schemas.Compile();
         // The schema tree, the menu and the document are built only when the schema compiled.
         if ( xsd.IsCompiled ) {
            DoTraverseSchema( xsd );
            foreach (SimpleTreeNode<XsdCacheItem> n1 in Classes.Data.XsdModel) {
               Instance.DoAddMenuItem( n1 );
            }
            // Only the schema root is passed, with no parent. This replaces the XML root and
            // creates every mandatory descendant.
            foreach (SimpleTreeNode<XsdCacheItem> n1 in Classes.Data.XsdModel) {
               if ( n1 == Classes.Data.XsdModel.Root )
               {
                  DoAddXmlModelNodes( n1 , null );
               }
            }
            // Binds the children of the XML model to the view, then expands every level.
            Collection = Classes.Data.XmlModel.Children ;

            Structure.ExpandAll();
         }
      }

   }
}
