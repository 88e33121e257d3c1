/*
 * Keeps named XML attribute items in a dictionary keyed by string. Each item carries a name, a
 * default, a current value, a type, a list of allowed values, an editor kind and an annotation.
 * The collection can start empty, be copied from another XmlAttributes, or be built from
 * XsdAttributes entries. Every copy resets each item's value to its default. ToString turns an
 * item into short display text chosen by its editor kind.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;

namespace ObveTro.NET
{
    public class XmlAttributes : Dictionary<string, XmlAttributeItem>
    {
        public XmlAttributes()
        {

        }

        public XmlAttributes(XmlAttributes previous)
        {
            foreach (string key in previous.Keys)
            {
                // Each entry goes through the item copy constructor, so the new entry's value is
                // the default and not the previous entry's current value.
                base.Add(key, new XmlAttributeItem(previous[key]));
            }
        }

        public XmlAttributes(XsdAttributes previous)
        {
            foreach (string key in previous.Keys)
            {
                // The item is built from the XsdAttributes entry's fields and then copied again,
                // which leaves its value equal to the default.
                base.Add(key, new XmlAttributeItem(new XmlAttributeItem(previous[key].name, previous[key].defaultvalue, previous[key].type, previous[key].values, previous[key].editor, previous[key].annotation)));
            }
        }
    }

    public class XmlAttributeItem
    {
        string _defaultvalue;
        string _name;
        string _type;
        XsdAttributeEditor _editor;
        string _value;
        StringCollection _values;
        string _annotation;

        public XmlAttributeItem(string Name, string Defaultvalue, string Type, StringCollection Values, XsdAttributeEditor Editor, string Annotation)
        {
            this.name = Name;
            this.defaultvalue = Defaultvalue;
            // A new item starts with its current value equal to its default.
            this.value = this.defaultvalue;
            this.type = Type;
            this.editor = Editor;
            this.values = Values;
            this.annotation = Annotation;
        }

        /// <summary>
        /// Fills in an empty values list, the Auto editor and no annotation.
        /// </summary>
        public XmlAttributeItem(string Name, string Defaultvalue, string Type)
            : this(Name, Defaultvalue, Type, new StringCollection(), XsdAttributeEditor.Auto, null)
        {

        }

        public XmlAttributeItem(XmlAttributeItem previous)
        {
            this.name = previous.name;
            this.defaultvalue = previous.defaultvalue;
            // The value comes from the source's default and not from its current value.
            this.value = previous.defaultvalue;
            this.type = previous.type;
            this.editor = previous.editor;
            // Both items share the same StringCollection instance, so a change to the list shows
            // in both.
            this.values = previous.values;
            this.annotation = previous.annotation;
        }

        public string defaultvalue
        {
            get { return _defaultvalue; }
            set { _defaultvalue = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public XsdAttributeEditor editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

        public StringCollection values
        {
            get { return _values; }
            set { _values = value; }
        }
        public string annotation
        {
            get { return _annotation; }
            set { _annotation = value; }
        }

        public override string ToString()
        {
            // A blank or whitespace value returns the trimmed value, which is empty, whatever the
            // editor.
            if (this.value.Trim() != "")
                switch (editor)
                {
                    // For list, selection, file and html editors, a braced placeholder is shown
                    // instead of the value.
                    case XsdAttributeEditor.ArrayofString:
                        return "{lijst}";
                    case XsdAttributeEditor.Auto:
                        return this.value.Trim();
                    case XsdAttributeEditor.Enumeration:
                        return "{selectie}";
                    case XsdAttributeEditor.Filename:
                        return "{filenaam}";
                    case XsdAttributeEditor.Html:
                        return "{html}";
                    case XsdAttributeEditor.MultiLine:
                        // Multiline text shows a placeholder only when it contains a carriage
                        // return: "a\r\nb" gives "{tekst}", while " abc " gives "abc".
                        if (this.value.Contains("\r"))
                            return "{tekst}";
                        else
                            return this.value.Trim();
                    // Any other editor kind shows the trimmed value.
                    default:
                        return this.value.Trim();
                }
            else
                return this.value.Trim();
        }
    }
}
