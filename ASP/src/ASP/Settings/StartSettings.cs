using ScanEngine;

namespace ASP.Settings
{
    /// <summary>
    /// Names the program's start-up code and the home screen share.
    /// </summary>
    public static class StartSettings
    {
        /// <summary>
        /// The company's folder under the user's application data, where its other programs keep
        /// their files (e.g. Cleaner\offer_wp.txt).
        /// </summary>
        public static string APPLICATION_COMMON_APP_DATA
        {
            get { return cGlobal.GetCompanyName(); }
        }
    }
}
