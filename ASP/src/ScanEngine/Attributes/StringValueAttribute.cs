/*
 * Holds one string on a member, readable through EnumUtils.TValueOf<StringValueAttribute> via its
 * public Value property.
 */
using System;
namespace ScanEngine.Attributes
{
    class StringValueAttribute : Attribute
    {
        private string m_Value;
        public StringValueAttribute(string d)
        {
            m_Value = d;
        }
        public string Value
        {
            get
            {
                return m_Value;
            }
        }
    }
}
