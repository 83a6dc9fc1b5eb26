namespace ScanEngine.Core
{
    /// <summary>
    /// Held by cScanEngine (oSpywareData); no member of it is used anywhere.
    /// </summary>
    public class cSpywareData
    {
    }
}
