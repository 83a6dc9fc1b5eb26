/*
 * Holds one string on a member; EnumUtils.DBTypeDataTypeValueOf returns it for an enum field
 * tagged with it.
 */
using System;
namespace ScanEngine.Attributes
{
    class DBTypeDataTypeAttribute : Attribute
    {
        private string m_Value;
        public DBTypeDataTypeAttribute(string d)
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
