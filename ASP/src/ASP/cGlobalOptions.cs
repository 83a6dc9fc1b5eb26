/*
 * Holds process-wide mutable settings as public static fields and offers a helper that attaches a
 * balloon tooltip to a control.
 */
using System;
using System.Windows.Forms;

namespace ASP {
    public static class cGlobalOptions {
        public static bool isTrialVersion = false;
        
        public static string sMasterPassword = string.Empty;
		
		/// <summary>
		/// Each call creates a new ToolTip component; the method returns false only if creating or
		/// configuring it throws, and true otherwise.
		/// </summary>
		public static bool setToolTipForControls(Control ctrl, string strTooltipMsg){
            bool bResult = false;

            try
            {
                //Creating toolTip object
                ToolTip tooltip = new ToolTip();

                //Setting attributes for tool tip
                tooltip.AutoPopDelay = 5000;
                tooltip.InitialDelay = 1000;
                tooltip.ReshowDelay = 500;
                tooltip.IsBalloon = true;
                tooltip.ShowAlways = true;
                tooltip.SetToolTip(ctrl, strTooltipMsg);

                bResult = true;
            }
            catch (Exception) { bResult = false; }
            finally { }

            return bResult;
        }
		
    }
}
