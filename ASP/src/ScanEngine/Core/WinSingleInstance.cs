using ScanEngine.Utils;
using System;
using System.Threading;
using System.Windows.Forms;
namespace ScanEngine.Core
{
    /// <summary>
    /// Keeps one running instance by means of named mutexes; Start claims ownership and Stop
    /// releases it.
    /// </summary>
    public static class WinSingleInstance
    {
        private static Mutex mSWSI;
        private static object mSyncObject = new object();

        public static bool isApplicationRunning() // Check if application is running
        {
            bool createdNew = false;
            try
            {
                // The same name Start claims; the mutex is opened and
                // closed at once, only to learn whether another process already created it.
                string mutexName = string.Format("TELVERIX_CU_SP_{0}", new object[] { string.Empty });
                mSWSI = new Mutex(false, mutexName, out createdNew);
                mSWSI.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            // If the mutex could not be created, createdNew stays false, so an error also reports
            // the application as running.
            return !createdNew;
        }
      

        public static bool Start() // Check if exists other instance
        {
            bool createdNew = false;
            string mutexName = string.Format("TELVERIX_CU_SP_{0}", new object[] { string.Empty });
            // Requests initial ownership; the handle is kept in a static field so the mutex stays
            // alive until Stop.
            mSWSI = new Mutex(true, mutexName, out createdNew);
            return createdNew;
        }

        public static void ShowFirstInstance(string args) // Force the first instance to show
        {
            CUtils oUtils = new CUtils();
            try
            {
                // The arguments are saved before the broadcast so the first instance can read them
                // when it handles the message.
                if (isApplicationRunning())
                {
                    cGlobal.SaveAppSetting("STARTUP_ARGS", args, Microsoft.Win32.RegistryValueKind.String);
                    cWin32APIs.PostMessage((IntPtr)cWin32APIs.HWND_BROADCAST, cWin32APIs.WM_SHOWFIRSTINSTANCE, System.IntPtr.Zero, System.IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("WinSingleInstance:ShowFirstInstance():" + ex.Message);
            }
        }

        public static void Stop() // Allow releasing of mutex
        {
            // ReleaseMutex throws if called before Start or from a thread that does not own the
            // mutex.
            mSWSI.ReleaseMutex();
        }
    }
}
