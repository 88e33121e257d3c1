/*
 * Describes schema attributes with flags for value rules, an enum of editor kinds, a dictionary of
 * attribute items keyed by name, and an item class. The item class adds those flags to the
 * instance attribute definition it inherits.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ObveTro.NET
{
    [Flags]
    public enum XsdAttributeFlags
    {
        None = 0,
        TrimBlanks = 1,
        NoWhiteSpace = 2,
        FixedValue = 4
    }

    public enum XsdAttributeEditor
    {
        Auto,
        ArrayofString,
        Enumeration,
        Filename,
        Html,
        MultiLine
    }

    public class XsdAttributes : Dictionary<string, XsdAttributeItem>
    {
    }

    /// <summary>
    /// An attribute declared in the schema: the instance attribute's definition plus the flags the
    /// schema sets on it.
    /// </summary>
    public class XsdAttributeItem : XmlAttributeItem
    {
        private readonly XsdAttributeFlags flags;

        public XsdAttributeItem(string name, string defaultvalue, string type, XsdAttributeFlags flags, StringCollection values, XsdAttributeEditor editor, string annotation)
            : base(name, defaultvalue, type, values, editor, annotation)
        {
            this.flags = flags;
        }

        public bool IsFlagSet(XsdAttributeFlags flag)
        {
            // True only when every bit of flag is set: with flags TrimBlanks|FixedValue (5),
            // asking TrimBlanks (1) gives 5&1=1, true, and asking None (0) is always true.
            return (flags & flag) == flag;
        }
    }
}
