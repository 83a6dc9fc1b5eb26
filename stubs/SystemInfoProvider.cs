// Stand-in for the machine/system information library the notifier reads (MachineInfoProvider,
// SystemInfoProvider), which is not available here. Own code written from the callers: each
// member reads the value from this machine through the framework.
using System;
using System.IO;
using System.Linq;

namespace MachineInfoProvider
{
    public static class MachineInfo
    {
        public static string GetMachineName()
        {
            return Environment.MachineName;
        }
    }
}

namespace SystemInfoProvider
{
    public static class SystemInfo
    {
        public static string GetOperatingSystem()
        {
            return Environment.OSVersion.Platform.ToString();
        }

        public static string GetOsVersion()
        {
            return Environment.OSVersion.Version.ToString();
        }

        /// <summary>
        /// The processor's model name from /proc/cpuinfo, else the processor identifier variable.
        /// </summary>
        public static string GetProcessorName()
        {
            string sLine = File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(s => s.StartsWith("model name")) : null;
            return sLine != null ? sLine.Substring(sLine.IndexOf(':') + 1).Trim() : Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? string.Empty;
        }

        /// <summary>
        /// Total physical memory in megabytes from /proc/meminfo; 0 when it can't be read.
        /// </summary>
        public static ulong GetTotalMemory()
        {
            string sLine = File.Exists("/proc/meminfo") ? File.ReadLines("/proc/meminfo").FirstOrDefault(s => s.StartsWith("MemTotal:")) : null;
            ulong nKb;
            return sLine != null && ulong.TryParse(new string(sLine.Where(char.IsDigit).ToArray()), out nKb) ? nKb / 1024 : 0;
        }
    }
}
