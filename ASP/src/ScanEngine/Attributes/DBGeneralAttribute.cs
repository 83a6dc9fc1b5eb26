/*
 * Holds one string on a member; EnumUtils.DBGeneralValueOf returns it for an enum field tagged
 * with it.
 */
using System;
namespace ScanEngine.Attributes
{
    public class DBGeneralAttribute : Attribute
    {
        private string m_Value;
        public DBGeneralAttribute(string d)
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
