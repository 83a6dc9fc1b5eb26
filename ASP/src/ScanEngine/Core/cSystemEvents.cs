/*
 * Relays Windows power-mode changes to its own event, passing on only the event arguments and
 * dropping the sender.
 */
using ScanEngine.Utils;
using Microsoft.Win32;

namespace ScanEngine.Core
{
    public class cSystemEvents
    {
        public delegate void delPowerModeChangeEvent(PowerModeChangedEventArgs e);

        /// <summary>
        /// Powermode changed event occurs when such events are observed.
        /// </summary>
        public event delPowerModeChangeEvent ePowerModeChanged_Event = null;

        public cSystemEvents()
        {
            // Subscribes to the static SystemEvents.PowerModeChanged at construction, so each new
            // instance adds one more handler.
            SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(PowerModeChanged);
        }

        void PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (ePowerModeChanged_Event != null)
                ePowerModeChanged_Event(e);
        }
    }
}
