/*
 * Holds one string on a member; EnumUtils.DBFileNameValueOf returns it for an enum field tagged
 * with it.
 */
using System;
namespace ScanEngine.Attributes
{
    public class DBFileNameAttribute : Attribute
    {
        private string m_Value;
        public DBFileNameAttribute(string d)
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
