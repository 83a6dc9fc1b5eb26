/*
 * Carries one registry key with its old and new values and an action string as four plain settable
 * text properties, with no validation.
 */
using System;

namespace ScanEngine.Core
{
    public class cRegMonArgs
    {
        /// <summary>
        /// Each field stays null until its setter runs.
        /// </summary>
        string m_reg_key;
        string m_old_value;
        string m_new_value;
        string m_action;

        public string RegistryKey
        {
            get { return m_reg_key; }
            set { m_reg_key = value; }
        }
        public string OldRegValue
        {
            get { return m_old_value; }
            set { m_old_value = value; }
        }
        public string NewRegValue
        {
            get { return m_new_value; }
            set { m_new_value = value; }
        }
        public string Action
        {
            get { return m_action; }
            set { m_action = value; }
        }
    }
}
