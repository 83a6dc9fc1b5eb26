/*
 * Carries one shield event as four independent read/write values (an ID, a path, an allowed flag
 * and a shield type) with no validation or behavior.
 */
namespace ScanEngine.Core
{
    public class cShieldEventItem
    {
        private int _EventID;
        private string _Path;
        /// <summary>
        /// Allowed is an int rather than a bool, so any integer is stored as given and callers
        /// decide what counts as allowed.
        /// </summary>
        private int _Allowed;
        private cEnums.eShieldType _ShieldType;

        public int EventID
        {
            get
            {
                return _EventID;
            }

            set
            {
                _EventID = value;
            }
        }

        public string Path
        {
            get
            {
                return _Path;
            }

            set
            {
                _Path = value;
            }
        }

        public int Allowed
        {
            get
            {
                return _Allowed;
            }

            set
            {
                _Allowed = value;
            }
        }

        public cEnums.eShieldType ShieldType
        {
            get
            {
                return _ShieldType;
            }

            set
            {
                _ShieldType = value;
            }
        }
    }
}
