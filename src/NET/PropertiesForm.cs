/*
 * Edits one XML element's attributes in a PropertyGrid. CreateEditor wraps the node in
 * AttributesDescriptor, whose GetProperties yields one AttributeDescriptor per entry of the node's
 * attributes dictionary. The grid shows these unsorted, in dictionary order. Each
 * AttributeDescriptor takes its property type from the attribute's schema type and editor.
 * GetValue turns the stored string into that type and SetValue turns it back. It also supplies a
 * multi-line or file-name editor, or a pick-list converter. Edits go straight into the node's
 * XmlAttributeItem objects, so nothing needs copying back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

namespace ObveTro.NET
{
    public class PropertiesForm : DockContent
    {
        private static readonly PropertiesForm _instance = new PropertiesForm();
        private PropertyGrid propertyGrid1;

        private PropertiesForm()
        {
            InitializeComponent();
            HideOnClose = true;
        }

        public static PropertiesForm Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Shows the element's attributes in the grid, one entry per attribute.
        /// </summary>
        public void CreateEditor(SimpleTreeNode<XmlCacheItem> node)
        {
            // A new descriptor on each call makes the grid build its property list again from the
            // node's current attributes.
            propertyGrid1.SelectedObject = new AttributesDescriptor(node);
        }

        public void RemoveEditor()
        {
            propertyGrid1.SelectedObject = null;
        }

        /// <summary>
        /// Presents a node's XmlAttributes to the grid as properties.
        /// </summary>
        private class AttributesDescriptor : CustomTypeDescriptor
        {
            private readonly SimpleTreeNode<XmlCacheItem> node;

            public AttributesDescriptor(SimpleTreeNode<XmlCacheItem> node)
            {
                this.node = node;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
                // node.Value must be set; a node without a value, such as a new XmlTreeModel root,
                // has no attributes to list.
                foreach (KeyValuePair<string, XmlAttributeItem> attribute in node.Value.attributes)
                {
                    properties.Add(new AttributeDescriptor(node, attribute.Key, attribute.Value));
                }
                return new PropertyDescriptorCollection(properties.ToArray());
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                // The attribute filter the grid passes is ignored, so every attribute is always
                // shown.
                return GetProperties();
            }

            public override object GetPropertyOwner(PropertyDescriptor pd)
            {
                // The component later handed to GetValue and SetValue is this descriptor, which
                // they ignore; they act on the item captured when they were built.
                return this;
            }
        }

        /// <summary>
        /// One attribute's value, with the editor its schema type asks for. An int, bool or double
        /// is edited as that type and a string list as one string a line; the value is stored as a
        /// string in its XML form, a list joined with the culture's list separator.
        /// </summary>
        private class AttributeDescriptor : PropertyDescriptor
        {
            /// <summary>
            /// Read once, when the class is first used. Example: a culture whose list separator is
            /// ";" stores the lines a and b as "a;b".
            /// </summary>
            private static readonly string ListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            private readonly SimpleTreeNode<XmlCacheItem> node;
            private readonly XmlAttributeItem item;
            private readonly Type type;

            public AttributeDescriptor(SimpleTreeNode<XmlCacheItem> node, string key, XmlAttributeItem item)
                : base(key, new Attribute[] { new DescriptionAttribute(item.annotation) })
            {
                this.node = node;
                this.item = item;
                // A full name such as "System.Int32" resolves to int. A name Type.GetType cannot
                // resolve gives null and falls to the string case below.
                type = Type.GetType(item.type);
                // Example: "System.Int32" stays int, while "System.Decimal" becomes string, or
                // string[] when the editor is ArrayofString.
                if (type != typeof(int) && type != typeof(bool) && type != typeof(double))
                    type = item.editor == XsdAttributeEditor.ArrayofString ? typeof(string[]) : typeof(string);
            }

            public override Type ComponentType
            {
                get { return typeof(AttributesDescriptor); }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return type; }
            }

            public override TypeConverter Converter
            {
                // Only Enumeration attributes get the drop-down converter; the others use the
                // default for their property type.
                get { return item.editor == XsdAttributeEditor.Enumeration ? new ValuesConverter(item) : base.Converter; }
            }

            public override object GetEditor(Type editorBaseType)
            {
                // The grid asks for a UITypeEditor; any other base type, and any other editor
                // kind, gets the default. MultiLine and Html share the multi-line text box.
                if (editorBaseType == typeof(UITypeEditor))
                {
                    switch (item.editor)
                    {
                        case XsdAttributeEditor.MultiLine:
                        case XsdAttributeEditor.Html:
                            return new MultilineStringEditor();
                        case XsdAttributeEditor.Filename:
                            return new FileNameEditor();
                    }
                }
                return base.GetEditor(editorBaseType);
            }

            public override object GetValue(object component)
            {
                // An empty value gives an empty array, not one empty line. StringSplitOptions.None
                // keeps empty pieces, so "a;;b" gives three lines.
                if (type == typeof(string[]))
                    return item.value == "" ? new string[0] : item.value.Split(new[] { ListSeparator }, StringSplitOptions.None);
                // An empty value is returned as "" even for int, bool or double, because
                // XmlConvert would throw on it.
                if (type == typeof(string) || item.value == "")
                    return item.value;
                // XmlConvert reads XML's culture-free forms, such as "1.5" for a double and "true"
                // or "1" for a bool.
                if (type == typeof(int))
                    return XmlConvert.ToInt32(item.value);
                if (type == typeof(bool))
                    return XmlConvert.ToBoolean(item.value);
                return XmlConvert.ToDouble(item.value);
            }

            /// <summary>
            /// Stores the value in the element's attribute and redraws its row in the Structure window.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                // string[] is tested before the scalar types; any other value is taken to be a
                // string.
                if (value is string[])
                    item.value = string.Join(ListSeparator, (string[])value);
                else if (value is int)
                    item.value = XmlConvert.ToString((int)value);
                else if (value is bool)
                    item.value = XmlConvert.ToString((bool)value);
                else if (value is double)
                    item.value = XmlConvert.ToString((double)value);
                else
                    item.value = (string)value;
                StructureForm.Structure.RefreshObject(node);
                // Raises the descriptor's ValueChanged event for any handlers attached to this
                // property.
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool CanResetValue(object component)
            {
                // False hides the grid's Reset command for these properties.
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                // False makes the grid show every value in normal, not bold, type.
                return false;
            }
        }

        /// <summary>
        /// Offers the attribute's pick list as a drop-down.
        /// </summary>
        private class ValuesConverter : StringConverter
        {
            private readonly XmlAttributeItem item;

            public ValuesConverter(XmlAttributeItem item)
            {
                this.item = item;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                // Exclusive values limit the grid to the pick list, so no free text can be typed.
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new StandardValuesCollection(item.values);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // PropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 266);
            this.Controls.Add(this.propertyGrid1);
            this.Name = "PropertiesForm";
            this.Text = "Properties";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
