namespace ScanEngine.Core
{
    /// <summary>
    /// Watches a registry key for changes.
    /// </summary>
    public class cRegistryMonitor
    {
    }
}
