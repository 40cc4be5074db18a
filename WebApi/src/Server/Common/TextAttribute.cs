/*
 * Attribute that carries one string in a settable Value property; with no AttributeUsage given, it
 * can be applied to any target.
 */
using System;

namespace Server.Common
{
    public class TextAttribute : Attribute
    {
        public TextAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }
}
