/*
 * cSMUtils asks IconExtractor for the Small size when getting a file icon.
 */
namespace ScanEngine.StartupManager
{
    public enum IconSize
    {
        Large,
        Small,
    }
}
