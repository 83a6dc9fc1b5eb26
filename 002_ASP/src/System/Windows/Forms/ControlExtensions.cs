namespace System.Windows.Forms
{
    /// <summary>
    /// Runs code on the thread that owns a control: directly when already there, else through
    /// Invoke (waiting for it).
    /// </summary>
    public static class ControlExtensions
    {
        public static void UIThread(this Control control, Action code)
        {
            if (control.InvokeRequired)
                control.Invoke(code);
            else
                code();
        }
    }
}
