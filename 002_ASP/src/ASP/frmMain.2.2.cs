using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Management;
using Microsoft.Win32;

using ScanEngine.RegistryUtils;
using ScanEngine;
using ScanEngine.Core;



using System.ServiceProcess;
using ASP.Nags;

using Microsoft.Win32.TaskScheduler;





using System.Resources;
using System.Drawing.Imaging;

using Action = Microsoft.Win32.TaskScheduler.Action;
using IWshRuntimeLibrary;


using libyaraNET;
using System.Data.SqlClient;

namespace ASP
{
    /// <summary>
    /// Sample form with handling SingleInstance events.
    /// </summary>
    public partial class frmMain
    {
              
    }
}
