/*
 * Holds one string on a member; EnumUtils.URLValueOf returns it for an enum field tagged with it.
 */
using System;
namespace ScanEngine.Attributes
{
    class URLAttribute : Attribute
    {
        private string m_Value;
        public URLAttribute(string d)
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
