/*
 * Holds a default phone number and a string-to-string dictionary of phone entries, exposed through
 * plain get/set properties with no logic of their own.
 */
#region Usings
using System.Collections.Generic;
#endregion

namespace ScanEngine.Updator
{
    public class cPhoneNoDetails
    {
        private string _DefaultPhoneNo;

        public string DefaultPhoneNo
        {
            get { return _DefaultPhoneNo; }
            set { _DefaultPhoneNo = value; }
        }

        private Dictionary<string, string> _PhoneListForUpdate;

        public Dictionary<string, string> PhoneListForUpdate
        {
            get { return _PhoneListForUpdate; }
            set { _PhoneListForUpdate = value; }
        }

        /// <summary>
        /// The constructor sets nothing, so PhoneListForUpdate stays null until a caller assigns a
        /// dictionary.
        /// </summary>
        public cPhoneNoDetails()
        {
        }
    }
}
