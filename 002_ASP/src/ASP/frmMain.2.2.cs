using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Management;
using Microsoft.Win32;

using ScanEngine.RegistryUtils;
using ScanEngine.NetDiagosticsUtils;
using ScanEngine.FileScan;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.HelpSys;

using ASP.Reports;

using SPPCommon;
using SPPCommon.cConfiguration;

using System.ServiceProcess;
using ASP.Nags;

using Microsoft.Win32.TaskScheduler;
using ScanEngine.TaskScheduler;
using ScanEngine.TaskScheduler.TaskSchedulerUser_UI;
using ScanEngine.Defines;

using ScanEngine.HostFile;

using ASP.ScheduleScansPages;

using FileSystem;
using FWUtils;

using ASP.Module;

using System.Resources;
using System.Drawing.Imaging;
using ASP.Module.Glass;
using ScanEngine.CustomScan;
using SPPCommon.Compression;
using ASP.Module.ImportExport;
using ScanEngine.DefaultSetting;

using Action = Microsoft.Win32.TaskScheduler.Action;
using IWshRuntimeLibrary;
using ScanEngine.Threat_Rapid_Removal;
using ScanEngine.CustomScan.Extensions;
using ScanEngine.CustomScan.Criterias;
using ScanEngine.CustomScan.Actions;

using Xceed.Zip.Archives;

using ScanEngine.Threat_Rapid_Removal.Threats;
using libyaraNET;
using ASP.Protection_Module;
using ScanEngine.ProtectionModules.Copy_Paste_Cut_Protection;
using ScanEngine.ProtectionModules.PopWarning;
using ScanEngine.ProtectionModules.Copy_File_Monitoring;
using System.Data.SqlClient;
using ScanEngine.Database;
using ScanEngine.ProtectionModules.USBWarning;

namespace ASP
{
    /// <summary>
    /// Sample form with handling SingleInstance events.
    /// </summary>
    public partial class frmMain
    {
              
    }
}
