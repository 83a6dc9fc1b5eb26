using ScanEngine;
using ScanEngine.Core;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ASP
{
    /// <summary>
    /// Start of the program: one instance, holding the main form and the web-service client.
    /// </summary>
    public static class Program
    {
        public static frmMain MainForm;

        public static ASP.AspManager.cAspManager oAspManager;

        [STAThread]
        public static void Main(string[] args)
        {
            // frmMain's parameterless constructor reads the argument list, so it is set first.
            cGlobal.lsCommandLineArgs = new List<string>(args);
            // A second instance hands its arguments to the first one and ends.
            if (!WinSingleInstance.Start())
            {
                WinSingleInstance.ShowFirstInstance(string.Join(" ", args));
                return;
            }
            MainForm = new frmMain(args, args.Length > 0);
            // The window starts hidden (SetVisibleCore), so its Load doesn't come: it runs with the first message.
            MainForm.BeginInvoke(new EventHandler(MainForm.frmMain_Load), MainForm, EventArgs.Empty);
            Application.Run(MainForm);
        }
    }

    /// <summary>
    /// Anti-tamper hook of the protected build; hands on to the hidden-string stand-in's hook.
    /// </summary>
    internal static class ProtectionRuntime
    {
        public static void Initialize()
        {
            QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
        }

        public static void Initialize(bool bState)
        {
            QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
        }
    }
}
