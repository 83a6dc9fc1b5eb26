using System;
namespace ScanEngine.Attributes
{
    /// <summary>
    /// Holds the name shown to the user for an enumeration member (another string than
    /// StringValueAttribute, which the same member may carry).
    /// </summary>
    class DisplayTextAttribute : Attribute
    {
        private string m_Value;
        public DisplayTextAttribute(string d)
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
