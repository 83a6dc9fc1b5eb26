namespace ScanEngine.Core
{
    /// <summary>
    /// Held by cScanEngine (oScanSendReceive); no member of it is used anywhere.
    /// </summary>
    public class cScanSendReceive
    {
    }
}
