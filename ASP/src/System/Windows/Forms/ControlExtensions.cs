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

        /// <summary>
        /// Shows the image as the control's background.
        /// </summary>
        public static void SetBackgroundImage(this Control control, Drawing.Image image)
        {
            control.BackgroundImage = image;
        }

        /// <summary>
        /// Shows the image in the picture box.
        /// </summary>
        public static void SetImage(this PictureBox pictureBox, Drawing.Image image)
        {
            pictureBox.Image = image;
        }
    }
}
