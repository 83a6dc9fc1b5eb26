/*
 * Finds the taskbar by comparing the primary screen's full bounds with its working area. The first
 * edge where the working area falls short of the screen is taken as the taskbar's edge, and the
 * gap between the two becomes Bounds. The edges are tested top, bottom, left, right, so only one
 * edge is ever reported.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ScanEngine.Utils
{
    /// <summary>
    /// Where the taskbar sits on the primary screen: the edge the working area leaves free, and
    /// that strip's bounds. A screen with no such strip gives Unknown and empty bounds.
    /// </summary>
    public class cTaskbar
    {
        /// <summary>
        /// After Unknown's -1, the remaining values count up from 0, Left to Bottom.
        /// </summary>
        public enum TaskbarPosition
        {
            Unknown = -1,
            Left,
            Top,
            Right,
            Bottom,
        }

        public TaskbarPosition Position { get; private set; }
        public Rectangle Bounds { get; private set; }

        public cTaskbar()
        {
            Rectangle oScreen = Screen.PrimaryScreen.Bounds;
            Rectangle oWork = Screen.PrimaryScreen.WorkingArea;
            // These defaults remain when the working area fills the whole screen.
            Position = TaskbarPosition.Unknown;
            Bounds = Rectangle.Empty;
            if (oWork.Top > oScreen.Top)
            {
                Position = TaskbarPosition.Top;
                // For example, a 1920x1080 screen whose working area starts at y 40 gives Bounds
                // of 0,0,1920,40.
                Bounds = new Rectangle(oScreen.Left, oScreen.Top, oScreen.Width, oWork.Top - oScreen.Top);
            }
            else if (oWork.Bottom < oScreen.Bottom)
            {
                Position = TaskbarPosition.Bottom;
                Bounds = new Rectangle(oScreen.Left, oWork.Bottom, oScreen.Width, oScreen.Bottom - oWork.Bottom);
            }
            else if (oWork.Left > oScreen.Left)
            {
                Position = TaskbarPosition.Left;
                Bounds = new Rectangle(oScreen.Left, oScreen.Top, oWork.Left - oScreen.Left, oScreen.Height);
            }
            else if (oWork.Right < oScreen.Right)
            {
                Position = TaskbarPosition.Right;
                // For example, a working area ending at x 1860 on a 1920-wide screen gives a strip
                // at x 1860 that is 60 wide.
                Bounds = new Rectangle(oWork.Right, oScreen.Top, oScreen.Right - oWork.Right, oScreen.Height);
            }
        }
    }
}
