/*
 * Turns a PictureBox into a clickable button that switches its fore color, font, background image
 * and a separately drawn icon between four looks: normal, hover, pressed and disabled. The mouse
 * handlers and the keyboard pre-processing set the flags mouseOver, _DisableMouseEvents (the
 * pressed flag) and rightClicking. They then copy the matching state's values into ForeColor,
 * Font, base.Image and _currentImage. OnPaint draws Text centered or at fixed coordinates, shifted
 * while pressed, and then draws _currentImage over it. A press with a non-left mouse button raises
 * RightClick instead of Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// Implements IButtonControl so a form can use it as an accept or cancel button. NotifyDefault
    /// only records the flag, and DialogResult is only stored and returned.
    /// </summary>
    public class cButton : PictureBox, IButtonControl
    {
        /// <summary>
        /// True from a left-button or Space press until OnMouseUp clears it. It marks the pressed
        /// state, which wins over hover in OnMouseMove and Enabled, and it makes OnPaint shift the
        /// text.
        /// </summary>
        private bool _DisableMouseEvents;
        public delegate void delRightClick(object sender, EventArgs e);
        private DialogResult _DialogResult;
        /// <summary>
        /// Background image for each state, assigned to base.Image when that state is entered. Each
        /// handler decides whether a null entry is skipped or replaced by the normal image.
        /// </summary>
        private Image _HoverImage;
        private Image _DownImage;
        private Image _NormalImage;
        private Image _DisabledImage;
        /// <summary>
        /// Fore color for each state, copied into base.ForeColor. OnPaint builds its text brush
        /// from base.ForeColor.
        /// </summary>
        private Color _NormalForeColor;
        private Color _DownForeColor;
        private Color _HoverForeColor;
        private Color _DisabledForeColor;
        /// <summary>
        /// Font for each state. Most handlers leave the current Font in place when the state's font
        /// is null, but OnMouseLeave assigns _NormalFont as it is.
        /// </summary>
        private Font _NormalFont;
        private Font _DownFont;
        private Font _HoverFont;
        private Font _DisabledFont;
        /// <summary>
        /// Set by OnMouseMove and cleared by OnMouseLeave. When the button is not pressed, it picks
        /// the hover look over the normal one.
        /// </summary>
        private bool mouseOver;
        private bool isDefault;
        /// <summary>
        /// Set when Space goes down. A later Space key-up clicks only while this is still set;
        /// losing focus or two other key-ups clear it.
        /// </summary>
        private bool hasHotFocus;
        /// <summary>
        /// Set by a press of any mouse button other than the left. OnClick then raises RightClick
        /// instead of Click, and OnMouseUp clears the flag.
        /// </summary>
        private bool rightClicking;
        /// <summary>
        /// Pixels added to the text position while pressed. The constructor sets both shifts to 1.
        /// </summary>
        private int _DownShiftToRight;
        private int _DownShiftToBottom;
        /// <summary>
        /// Fixed text coordinates, used by OnPaint only when the matching Use flag is true;
        /// otherwise that axis is centered.
        /// </summary>
        private float _TextTop;
        private bool _UseTextTop;
        private float _TextLeft;
        private bool _UseTextLeft;
        /// <summary>
        /// Icon that OnPaint draws on top of the text. Each state change points it at that state's
        /// icon.
        /// </summary>
        private Image _currentImage;
        /// <summary>
        /// Icon for each state, separate from the background images. OnPaint draws it itself at the
        /// image's own size instead of leaving it to PictureBox.
        /// </summary>
        private Image _HoverIcon;
        private Image _DownIcon;
        private Image _NormalIcon;
        private Image _DisabledIcon;
        /// <summary>
        /// Fixed icon coordinates, used only when UseIconTop or UseIconLeft is true; otherwise the
        /// icon is centered on that axis.
        /// </summary>
        private float _IconTop;
        private float _IconLeft;
        private bool _UseIconTop;
        private bool _UseIconLeft;

        /// <summary>
        /// Raised from OnClick in place of Click when the press came from a non-left mouse button.
        /// </summary>
        public event delRightClick RightClick;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public float IconTop
        {
            get
            {
                return this._IconTop;
            }
            set
            {
                this._IconTop = value;
                // Repaints at once so the new position shows both in the designer and at runtime.
                this.Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool UseIconTop
        {
            get
            {
                return this._UseIconTop;
            }
            set
            {
                this._UseIconTop = value;
                this.Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public float IconLeft
        {
            get
            {
                return this._IconLeft;
            }
            set
            {
                this._IconLeft = value;
                this.Refresh();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseIconLeft
        {
            get
            {
                return this._UseIconLeft;
            }
            set
            {
                this._UseIconLeft = value;
                this.Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public Image HoverIcon
        {
            get
            {
                return this._HoverIcon;
            }
            set
            {
                this._HoverIcon = value;
                // The new icon shows at once only while the pointer is over the control; otherwise
                // it waits for the next state change.
                if (this.mouseOver)
                {
                    this._currentImage = value;
                }

                this.Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public Image DownIcon
        {
            get
            {
                return this._DownIcon;
            }
            set
            {
                this._DownIcon = value;
                // Shown at once only while the button is held down.
                if (this._DisableMouseEvents)
                {
                    this._currentImage = value;
                }

                this.Refresh();
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Image NormalIcon
        {
            get
            {
                return this._NormalIcon;
            }
            set
            {
                this._NormalIcon = value;
                // Normal here means not hovered, not pressed and enabled. Only in that state does
                // the new icon replace the one shown.
                if (!this.mouseOver && !this._DisableMouseEvents && this.Enabled)
                {
                    this._currentImage = value;
                }

                this.Refresh();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image DisabledIcon
        {
            get
            {
                return this._DisabledIcon;
            }
            set
            {
                this._DisabledIcon = value;
                // Shown at once only while the control is disabled.
                if (!this.Enabled)
                {
                    this._currentImage = value;
                }

                this.Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public float TextTop
        {
            get
            {
                return this._TextTop;
            }
            set
            {
                this._TextTop = value;
                this.Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool UseTextTop
        {
            get
            {
                return this._UseTextTop;
            }
            set
            {
                this._UseTextTop = value;
                this.Refresh();
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public float TextLeft
        {
            get
            {
                return this._TextLeft;
            }
            set
            {
                this._TextLeft = value;
                this.Refresh();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseTextLeft
        {
            get
            {
                return this._UseTextLeft;
            }
            set
            {
                this._UseTextLeft = value;
                this.Refresh();
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int DownShiftToRight
        {
            get
            {
                return this._DownShiftToRight;
            }
            set
            {
                this._DownShiftToRight = value;
                this.Refresh();
            }
        }

        [DefaultValue(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public int DownShiftToBottom
        {
            get
            {
                return this._DownShiftToBottom;
            }
            set
            {
                this._DownShiftToBottom = value;
                this.Refresh();
            }
        }

        [Category("Appearance")]
        public Image HoverImage
        {
            get
            {
                return this._HoverImage;
            }
            set
            {
                this._HoverImage = value;
                // Replaces the shown image only while hovered. Unlike the icon setters, this
                // setter does not call Refresh.
                if (mouseOver)
                {
                    base.Image = value;
                }
            }
        }

        [Category("Appearance")]
        public Image DownImage
        {
            get
            {
                return this._DownImage;
            }
            set
            {
                this._DownImage = value;
                // Replaces the shown image only while the button is held down.
                if (this._DisableMouseEvents)
                {
                    base.Image = value;
                }
            }
        }

        [Category("Appearance")]
        public Image NormalImage
        {
            get
            {
                return this._NormalImage;
            }
            set
            {

                this._NormalImage = value;
                if (!this.mouseOver && !this._DisableMouseEvents && this.Enabled)
                {
                    base.Image = value;
                }
            }
        }

        [Category("Appearance")]
        public Image DisabledImage
        {
            get
            {
                return this._DisabledImage;
            }
            set
            {
                // Only stored. It takes effect the next time Enabled is set to false, or when
                // OnMouseUp runs while the control is disabled.
                this._DisabledImage = value;
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color NormalForeColor
        {
            get
            {
                return this._NormalForeColor;
            }
            set
            {
                this._NormalForeColor = value;
                // While disabled, the disabled color stays on screen. Otherwise the new normal
                // color is shown at once, whatever the hover or pressed state.
                if (!this.Enabled)
                {
                    base.ForeColor = this._DisabledForeColor;
                }
                else
                {
                    base.ForeColor = value;
                }

                this.Refresh();
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DownForeColor
        {
            get
            {
                return this._DownForeColor;
            }
            set
            {
                this._DownForeColor = value;
                // Only stored; the shown color changes on the next press.
                this.Refresh();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color HoverForeColor
        {
            get
            {
                return this._HoverForeColor;
            }
            set
            {
                this._HoverForeColor = value;
                // Only stored; the shown color changes on the next mouse move or release over the
                // control.
                this.Refresh();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DisabledForeColor
        {
            get
            {
                return this._DisabledForeColor;
            }
            set
            {
                this._DisabledForeColor = value;
                this.Refresh();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Setting this also reapplies the look of the state the control ends up in. The order of
        /// priority is disabled, then pressed, then hovered, then normal.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if (!this.Enabled)
                {
                    base.ForeColor = this._DisabledForeColor;
                    // A null disabled font, image or icon leaves the current one in place rather
                    // than clearing it.
                    if (this._DisabledFont != null)
                    {
                        this.Font = this._DisabledFont;
                    }

                    if (this._DisabledImage != null)
                    {
                        base.Image = this._DisabledImage;
                    }

                    if (this._DisabledIcon != null)
                    {
                        this._currentImage = this._DisabledIcon;
                    }
                }
                else if (this._DisableMouseEvents)
                {
                    base.ForeColor = this._DownForeColor;
                    if (this._DownFont != null)
                    {
                        this.Font = this._DownFont;
                    }

                    // The comparison skips reassigning the image when the pressed image is already
                    // shown.
                    if (this._DownImage != null && base.Image != this._DownImage)
                    {
                        base.Image = this._DownImage;
                    }

                    if (this._DownIcon != null && this._currentImage != this._DownIcon)
                    {
                        this._currentImage = this._DownIcon;
                    }
                }
                else if (this.mouseOver)
                {
                    base.ForeColor = this._HoverForeColor;
                    if (this._HoverFont != null)
                    {
                        this.Font = this._HoverFont;
                    }

                    // Without a hover image, the normal image is shown, and that image may itself
                    // be null. The icon below falls back to the normal icon in the same way.
                    if (this._HoverImage != null)
                    {
                        base.Image = this._HoverImage;
                    }
                    else
                    {
                        base.Image = this._NormalImage;
                    }

                    if (this._HoverIcon != null)
                    {
                        this._currentImage = this._HoverIcon;
                    }
                    else
                    {
                        this._currentImage = this._NormalIcon;
                    }
                }
                else
                {
                    base.ForeColor = this._NormalForeColor;
                    if (this._NormalFont != null)
                    {
                        this.Font = this._NormalFont;
                    }

                    if (this._NormalImage != null)
                    {
                        base.Image = this._NormalImage;
                    }

                    if (this._NormalIcon != null)
                    {
                        this._currentImage = this._NormalIcon;
                    }
                }
            }
        }

        /// <summary>
        /// Passes straight through to the base Font. The state handlers write the state fonts
        /// through this property.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Font NormalFont
        {
            get
            {
                return this._NormalFont;
            }
            set
            {
                this._NormalFont = value;
                // Applied at once whatever the state. The other state fonts only take effect on
                // the next state change.
                base.Font = this._NormalFont;
                this.Refresh();
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font DownFont
        {
            get
            {
                return this._DownFont;
            }
            set
            {
                this._DownFont = value;
                this.Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public Font HoverFont
        {
            get
            {
                return this._HoverFont;
            }
            set
            {
                this._HoverFont = value;
                this.Refresh();
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font DisabledFont
        {
            get
            {
                return this._DisabledFont;
            }
            set
            {
                this._DisabledFont = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Hidden from the designer because the state images drive base.Image.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Image Image
        {
            get
            {
                return base.Image;
            }
            set
            {
                base.Image = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool WaitOnLoad
        {
            get
            {
                return base.WaitOnLoad;
            }
            set
            {
                base.WaitOnLoad = value;
            }
        }

        public new PictureBoxSizeMode SizeMode
        {
            get
            {
                return base.SizeMode;
            }
            set
            {
                base.SizeMode = value;
            }
        }

        public new BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        public DialogResult DialogResult
        {
            get
            {
                return this._DialogResult;
            }
            set
            {
                this._DialogResult = value;
            }
        }

        /// <summary>
        /// Called when the control becomes, or stops being, the form's default button; it only
        /// records the flag.
        /// </summary>
        public void NotifyDefault(bool value)
        {
            this.isDefault = value;
        }

        /// <summary>
        /// Calls PictureBox's OnClick directly, bypassing this class's OnClick override. So it
        /// always raises Click and never RightClick, whatever rightClicking holds.
        /// </summary>
        public void PerformClick()
        {
            base.OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Runs on every move, not only on entry, so it reapplies the look each time. While the
        /// button is held, the pressed look is kept; otherwise the hover look is used, falling back
        /// to the normal image and icon.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            this.mouseOver = true;
            if (this._DisableMouseEvents)
            {
                base.ForeColor = this._DownForeColor;
                if (this._DownFont != null)
                {
                    this.Font = this._DownFont;
                }

                // Comparing first means repeated moves do not reassign an image or icon that is
                // already shown.
                if (this._DownImage != null && base.Image != this._DownImage)
                {
                    base.Image = this._DownImage;
                }

                if (this._DownIcon != null && this._currentImage != this._DownIcon)
                {
                    this._currentImage = this._DownIcon;
                }
            }
            else
            {
                base.ForeColor = this._HoverForeColor;
                if (this._HoverFont != null)
                {
                    this.Font = this._HoverFont;
                }

                if (this._HoverImage != null)
                {
                    base.Image = this._HoverImage;
                }
                else
                {
                    base.Image = this._NormalImage;
                }

                if (this._HoverIcon != null)
                {
                    this._currentImage = this._HoverIcon;
                }
                else
                {
                    this._currentImage = this._NormalIcon;
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Restores the normal look without checking the pressed or enabled state.
        /// _DisableMouseEvents is not cleared here, so moving back over the control while still
        /// holding the button shows the pressed look again in OnMouseMove.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this.mouseOver = false;
            this.Font = this._NormalFont;
            this.ForeColor = this._NormalForeColor;
            base.Image = this._NormalImage;
            this._currentImage = this._NormalIcon;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Also called with a null argument from PreProcessMessage for Space, which counts as a
        /// left press. For example, a right-button down sets rightClicking and skips the pressed
        /// look, and the click that follows becomes RightClick.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e != null && e.Button != MouseButtons.Left)
            {
                this.rightClicking = true;
            }
            if (!this.rightClicking)
            {
                this.Focus();
                // OnMouseUp(null) first clears any leftover pressed or right-click state. It must
                // run before _DisableMouseEvents is set, because OnMouseUp clears that flag.
                this.OnMouseUp(null);
                this._DisableMouseEvents = true;
                base.ForeColor = this._DownForeColor;
                if (this._DownFont != null)
                {
                    this.Font = this._DownFont;
                }

                if (this._DownImage != null)
                {
                    base.Image = this._DownImage;
                }

                if (this._DownIcon != null)
                {
                    this._currentImage = this._DownIcon;
                }
            }
            // The base handler, which raises MouseDown, runs only for real mouse input. The null
            // argument from the keyboard path raises no event.
            if (e != null)
            {
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// Ends the pressed state and picks the look: disabled first, then hover, then normal.
        /// OnMouseDown, the key handling and OnLostFocus call it with null to reset the look
        /// without raising MouseUp.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            this._DisableMouseEvents = false;
            this.rightClicking = false;
            if (this.Enabled)
            {
                if (this.mouseOver)
                {
                    base.ForeColor = this._HoverForeColor;
                    if (this._HoverFont != null)
                    {
                        this.Font = this._HoverFont;
                    }

                    if (this._HoverImage != null)
                    {
                        base.Image = this._HoverImage;
                    }
                    else
                    {
                        base.Image = this._NormalImage;
                    }

                    if (this._HoverIcon != null)
                    {
                        this._currentImage = this._HoverIcon;
                    }
                    else
                    {
                        this._currentImage = this._NormalIcon;
                    }
                }
                else
                {
                    base.ForeColor = this._NormalForeColor;
                    if (this._NormalFont != null)
                    {
                        this.Font = this._NormalFont;
                    }

                    // Unlike the font, the normal image and icon are assigned even when they are
                    // null.
                    base.Image = this._NormalImage;
                    this._currentImage = this._NormalIcon;
                }
            }
            else
            {
                base.ForeColor = this._DisabledForeColor;
                if (this._DisabledFont != null)
                {
                    this.Font = this._DisabledFont;
                }

                if (this._DisabledImage != null)
                {
                    base.Image = this._DisabledImage;
                }
                else
                {
                    base.Image = this._NormalImage;
                }

                if (this._DisabledIcon != null)
                {
                    this._currentImage = this._DisabledIcon;
                }
                else
                {
                    this._currentImage = this._NormalIcon;
                }
            }
            if (e != null)
            {
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Key messages reach this control here. 256 is key down and 257 is key up; only the Space
        /// and Enter messages handled here return true, other keys go to the default handling.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            // On a Space key-up after a Space key-down, the button is released and then clicked.
            // The press itself happens on key-down, so the pressed look stays visible while the
            // key is held.
            if (msg.Msg == 257)
            {
                if (this.hasHotFocus)
                {
                    if ((int)msg.WParam == 32)
                    {
                        this.OnMouseUp(null);
                        this.PerformClick();
                        return true;
                    }
                    else if ((int)msg.WParam == 27 || (int)msg.WParam == 9)
                    {
                        this.hasHotFocus = false;
                        this.OnMouseUp(null);
                    }
                }
                return base.PreProcessMessage(ref msg);
            }
            if (msg.Msg == 256)
            {
                // Space down only shows the pressed look and sets hasHotFocus; the click waits for
                // the key-up.
                if ((int)msg.WParam == 32)
                {
                    this.hasHotFocus = true;
                    this.OnMouseDown(null);
                    return true;
                }
                else if ((int)msg.WParam == 13)
                {
                    this.PerformClick();
                    return true;
                }
            }
            return base.PreProcessMessage(ref msg);
        }

        /// <summary>
        /// Cancels a Space press in progress, so moving focus away mid-press leaves no pressed look
        /// and no click.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            this.hasHotFocus = false;
            this.OnMouseUp(null);
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Both double-buffering settings are turned on to limit flicker from the many Refresh
        /// calls.
        /// </summary>
        public cButton()
        {
            this._DownShiftToRight = 1;
            this._DownShiftToBottom = 1;
            DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.TextRenderingHint = Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // PictureBox paints base.Image first; the text is drawn over it, and the icon over the
            // text.
            base.OnPaint(pe);
            if (!string.IsNullOrEmpty(this.Text) && pe != null && base.Font != null)
            {
                Brush brush = new SolidBrush(base.ForeColor);
                SizeF sizeF = pe.Graphics.MeasureString(base.Text, base.Font);
                PointF location = default(PointF);
                if (this._UseTextTop)
                {
                    location.Y = this._TextTop;
                }
                else
                {
                    // For example, Height 41 and a measured text height of 14.5 give Y = 20 - 7.25
                    // = 12.75, because Height / 2 is integer division.
                    location.Y = this.Height / 2 - sizeF.Height / 2f;
                }
                if (this._UseTextLeft)
                {
                    location.X = this._TextLeft;
                }
                else
                {
                    location.X = this.Width / 2 - sizeF.Width / 2f;
                }
                // While pressed, the text, whether centered or fixed, moves by DownShiftToRight
                // and DownShiftToBottom (1 and 1 by default). The icon below is not shifted.
                if (this._DisableMouseEvents)
                {
                    location.X += this._DownShiftToRight;
                    location.Y += this._DownShiftToBottom;
                }
                pe.Graphics.DrawString(base.Text, base.Font, brush, location);
            }
            if (pe != null && this._currentImage != null)
            {
                PointF location2 = default(PointF);
                if (this._UseIconTop)
                {
                    location2.Y = this._IconTop;
                }
                else
                {
                    // Both halves use integer division here: Height 41 and an icon height of 15
                    // give 20 - 7 = 13.
                    location2.Y = (float)(this.Height / 2 - this._currentImage.Height / 2);
                }
                if (this._UseIconLeft)
                {
                    location2.X = this._IconLeft;
                }
                else
                {
                    location2.X = (float)(this.Width / 2 - this._currentImage.Width / 2);
                }

                // Drawing into a rectangle of the image's pixel width and height keeps the icon at
                // its pixel size, whatever resolution the image records.
                pe.Graphics.DrawImage(this._currentImage, new RectangleF(location2.X, location2.Y, (float)this._currentImage.Width, (float)this._currentImage.Height));
            }
        }

        /// <summary>
        /// Repaints at once because OnPaint draws the text itself rather than leaving it to
        /// PictureBox.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            this.Refresh();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Reached from the control's own click handling; PerformClick bypasses it. A press that
        /// set rightClicking raises RightClick, if a handler is attached, and Click is not raised.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!this.rightClicking)
            {
                base.OnClick(e);
            }
            else
            {
                if (this.RightClick != null)
                {
                    this.RightClick(this, e);
                }
            }
        }
    }
}
