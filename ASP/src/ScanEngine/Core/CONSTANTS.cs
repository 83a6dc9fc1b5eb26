namespace ScanEngine.Core
{
    /// <summary>
    /// Product constants the shields read.
    /// </summary>
    public static class CONSTANTS
    {
        /// <summary>
        /// The product's own site: a start page containing it is trusted (same address as the
        /// allowed home page in ucShields).
        /// </summary>
        public const string SYSTEM_PROTECTOR_PRODUCTURL = "http://www.daldario.example";
    }
}
