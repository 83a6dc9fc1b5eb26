/*
 * Main application window that hosts the screen user controls, tray icon, timers and background
 * workers declared below. The constructor starts the protection runtime, keeps a copy of the
 * command-line arguments unless a global setting says to ignore them, records the caller's flag,
 * removes the first-install task and clears the shared session. On first show, SetVisibleCore
 * creates the window handle while keeping the form hidden. It then applies window placement
 * through the browser control, and either shows a notification bubble instead of the form or
 * passes the visibility request on.
 */
using ASP.Trial_Protection;
using ASP.UserControls;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.UIControls;
using ScanEngine.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ASP
{
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class frmMain : Form
    {
        /// <summary>
        /// Chaining to the parameterless constructor means its work completes before this body
        /// runs.
        /// </summary>
        public frmMain(string[] args, bool bres) : this()
        {
            ProtectionRuntime.Initialize();
            // When the global ignore flag is set, COMMAND_LINE_PARAM keeps whatever value the
            // parameterless constructor left.
            if (!cGlobal.m_IGNORE_CMD_PARAM)
            {
                // A new list copies the array, so later edits to the list leave args unchanged. A
                // null args array would make the List constructor throw.
                this.COMMAND_LINE_PARAM = new List<string>(args);
            }

            // HAS_CMD_PARAM comes straight from bres, even when the arguments themselves were
            // ignored above.
            this.HAS_CMD_PARAM = bres;
            this.deleteFirstInstallTaskAfterRunning();
            cGlobal.Session.Clear();
        }

        [DllImport("USER32.DLL", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Paired with GetWindowLong so that window attributes can be read, changed and written
        /// back as 32-bit integers.
        /// </summary>
        [DllImport("USER32.DLL", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr window, int index, int value);

        [DllImport("USER32.DLL", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr window, int index);

        /// <summary>
        /// Returns a native pointer to the process command line, not a managed string.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetCommandLine")]
        private static extern IntPtr GetCommandLine();

        public bool ShowSplash
        {
            get => this.m_ShowSplash;
            set => this.m_ShowSplash = value;
        }

        public bool DiableControlsForUpdate
        {
            get => this.m_DiableControlsForUpdate;
            set => this.m_DiableControlsForUpdate = value;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Plain assignment replaces the base style and class style entirely rather than
                // combining with them.
                createParams.Style = 34209792;
                createParams.ClassStyle = 8;
                return createParams;
            }
        }

        /// <summary>
        /// Any exception is logged and swallowed, so a visibility change never throws to the
        /// caller.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            try
            {
                frmMain.VisibleCoreState state = new frmMain.VisibleCoreState();
                state.owner = this;
                // On the first show request the handle is created while value is forced to false.
                // The base call below therefore keeps the window hidden.
                if (value && !base.IsHandleCreated)
                {
                    value = false;
                    base.CreateHandle();
                }
                // The flag is preset to true and read back after ApplyWindowPlacement runs against
                // the owner form.
                state.visible = true;
                this.webMainWindow.UIThread(new Action(state.ApplyWindowPlacement));
                // Example: if bubbles are enabled and placement left visible false, the form is
                // hidden and the bubble shown. Otherwise the base call receives value, which is
                // false on a first show before the handle existed.
                bool flag = cGlobal.m_SHOW_NOTIFICATION_BUBBLE && !state.visible;
                if (flag)
                {
                    base.SetVisibleCore(false);
                    this.ShowNotificationBubble();
                }
                else
                {
                    base.SetVisibleCore(value);
                }
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format(StringDecryptor.Get(-1558793891 ^ -1560135043), this, ex.Message));
            }
        }

        public ucHome oHomeUI;

        public ucScanStatus oScanStatus;

        public ucScanner oScannerUI;

        public ucSettings oSettingsUI;

        public ucResultScreen oResultScreenUI;

        public ucQuarantine oQuarantineUI;

        public ucFinish oFinishUI;

        public ucCleaner oCleanerUI;

        public ucShields oShieldsUI;

        public ucFinishClean oFinishCleanUI;

        private System.Timers.Timer timerMain;

        public ucUtilityKit oUtilityKit;

        public ucStartupManager oStartupManagerUI;

        public ucProtection oProtectionUI;

        public ucWindowShield oWindowShieldUI;

        public ucInternetShield oInternetShieldI;

        public ucWebProtection oWebProtection;

        private cResourceManager resourceManager;

        private CUtils utils;

        private cSQliteFunction sqliteFunction;

        public frmShowTransDialog oShowProgressTrans;

        public cSerializer oSerializer;

        private cArmadilloHelper armadilloHelper;

        private frmHelp helpForm;

        private bool m_bState;

        private cBrowserMonitor browserMonitor;

        private System.Timers.Timer timerBrowserMonitor;

        /// <summary>
        /// Static, so every instance of the form shares one dictionary.
        /// </summary>
        public static Dictionary<string, string> cnStrings;

        private int m_Counter;

        public static bool bAppToMinimize;

        private bool m_ShowSplash;

        public int sSelectedMainTab;

        public string m_CurrentLogName;

        public bool minimizedToTray;

        /// <summary>
        /// Volatile, so reads from timer or worker threads see the latest write to the busy state.
        /// </summary>
        private static volatile bool s_IsBusy;

        private static volatile bool s_IsPending;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless a synchronizing object
        /// is set. Handlers that touch controls need to marshal to the UI thread.
        /// </summary>
        internal System.Timers.Timer timerTask1;

        internal System.Timers.Timer timerTask2;

        internal System.Timers.Timer timerTask3;

        internal System.Timers.Timer timerTask4;

        public List<string> COMMAND_LINE_PARAM;

        public bool HAS_CMD_PARAM;

        public bool LAUNCHED_FROM_STARTUP;

        public bool m_DiableControlsForUpdate;

        private int m_Value1;

        /// <summary>
        /// Unlike the System.Timers timers, this one raises Tick on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer formsTimer;

        private System.Timers.Timer timerTask5;

        private int m_Value2;

        private System.Timers.Timer timerTask6;

        private static string s_Text1;

        private static string s_Text2;

        private static string s_Text3;

        private static string s_Text4;

        private static string s_Text5;

        private static bool s_Flag;

        private IContainer components;

        public WebBrowser webMainWindow;

        public ContextMenuStrip NotifyIconContextMenu;

        private ToolStripMenuItem menuItem1;

        private ToolStripMenuItem menuItem2;

        /// <summary>
        /// Tray icon that the notification bubble path relies on when the form stays hidden.
        /// </summary>
        private NotifyIcon notifyIcon;

        private BackgroundWorker bgWorker1;

        private TransparentLabel lbDistribution;

        private TransparentLabel lbStatus;

        private BackgroundWorker bgWorker2;

        private BackgroundWorker bgWorker3;

        private BackgroundWorker bgWorker4;

        private ContextMenuStrip NotifyIconMenu;

        private ContextMenuStrip cmsMain;

        private BackgroundWorker bgWorker5;

        private ToolStripSeparator menuSeparator;

        private BackgroundWorker bgWorker6;

        private BackgroundWorker bgWorker7;

        private BackgroundWorker bgWorker8;

        private BackgroundWorker bgWorker9;

        public BackgroundWorker oBgUpdater;

        private BackgroundWorker bgWorker10;

        private ImageList imgLanguage;

        private System.Timers.Timer tmrRestartUTM;

        private BackgroundWorker bgWorkerOnLaunch;

        private BackgroundWorker bgWorkerKitAndUpdateCheck;
    }
}
