/*
 * Holds one string on a member; EnumUtils.DescriptionValueOf returns it for an enum field tagged
 * with it.
 */
using System;
namespace ScanEngine.Attributes
{
    class EnumDescriptionAttribute : Attribute
    {
        private string m_Value;
        public EnumDescriptionAttribute(string d)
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
