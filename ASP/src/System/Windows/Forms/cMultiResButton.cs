/*
 * Implements a clickable button on top of PictureBox with four visual states: normal, down, hover
 * and disabled. Each state has its own fore color, font, background image and icon. The mouse
 * overrides, the keyboard path in PreProcessMessage and the Enabled setter all write the same
 * shared state: base ForeColor, Font and Image, plus currentIcon and imageState. OnPaint reads
 * that state to draw a frame from horizontal image strips, then the text (optionally shrunk to
 * fit), then the icon on top. A left click or keyboard click applies DialogResult to the owning
 * form and raises Click, while a click begun with another mouse button raises RightClick instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// Colors, fonts and icons for a state that is not active are only stored by their setters.
    /// They take effect on the next mouse, keyboard or Enabled change that enters that state.
    /// </summary>
    public class cMultiResButton : PictureBox, IButtonControl
    {
        private DialogResult dialogResult;
        private Image hoverBackImage;
        private Image downBackImage;
        private Image normalBackImage;
        private Image disabledBackImage;
        /// <summary>
        /// An empty Color in any of these fields makes that state use normalForeColor instead.
        /// </summary>
        private Color normalForeColor;
        private Color downForeColor;
        private Color hoverForeColor;
        private Color disabledForeColor;
        /// <summary>
        /// A null state font falls back to normalFont in every state transition.
        /// </summary>
        private Font normalFont;
        private Font downFont;
        private Font hoverFont;
        private Font disabledFont;
        /// <summary>
        /// isHovered and isPressed together decide which look a transition restores while enabled:
        /// pressed wins over hovered, and hovered wins over normal.
        /// </summary>
        private bool isHovered;
        private bool isPressed;
        private bool isDefault;
        /// <summary>
        /// Set when PreProcessMessage sees key code 0x20 in message 0x100. A later 0x101 for the
        /// same code clicks, while 0x101 for 0x1b or 9, or losing focus, cancels without a click.
        /// </summary>
        private bool isSpaceDown;
        /// <summary>
        /// Set by OnMouseDown for any button other than Left and cleared by OnMouseUp. While it is
        /// set, the press does not show the down look, and OnClick raises RightClick instead of
        /// Click.
        /// </summary>
        private bool isNonLeftClick;
        private int downShiftToRight;
        private int downShiftToBottom;
        /// <summary>
        /// Each Use flag here chooses between the matching fixed coordinate and centering in
        /// OnPaint; the coordinate is ignored while its flag is false.
        /// </summary>
        private float textTop;
        private bool useTextTop;
        private float textLeft;
        private bool useTextLeft;
        /// <summary>
        /// The icon OnPaint draws. Transitions assign one of the four icon fields to it, so it
        /// refers to one of them rather than holding a separate image.
        /// </summary>
        private Image currentIcon;
        private Image disabledIcon;
        private Image downIcon;
        private Image hoverIcon;
        private Image normalIcon;
        private float iconLeft;
        private float iconTop;
        private bool useIconLeft;
        private bool useIconTop;
        /// <summary>
        /// Used by OnPaint's font shrinking. lastFontSize is the size left after the last paint; a
        /// font whose size differs from it is treated as newly set and recorded as
        /// originalFontSize, the size the shrink loop counts down from.
        /// </summary>
        private float originalFontSize;
        private float lastFontSize;
        private bool decreaseFontSizeAccordingToContent;
        private float minimumFontSize;
        private Image leftImage;
        private Image middleImage;
        private Image rightImage;
        private bool imageContainsDisableImage;
        /// <summary>
        /// The active state as an index into the image strips; OnPaint multiplies it by a frame
        /// width to find the source offset.
        /// </summary>
        private ImageState imageState;
        /// <summary>
        /// True draws a left cap, a stretched middle and a right cap; false stretches only the
        /// middle strip over the full width.
        /// </summary>
        private bool threePartImage;

        /// <summary>
        /// Raised by OnClick in place of Click when the click began with a non-left mouse button.
        /// </summary>
        public delegate void delRightClick(object sender, EventArgs e);
        public event delRightClick RightClick;
        /// <summary>
        /// Each image is a horizontal strip of equally wide frames in ImageState order: three
        /// frames, or four when ImageContainsDisableImage is true. OnPaint reads them on every
        /// paint, but these setters do not trigger a repaint.
        /// </summary>
        public Image LeftImage { get { return leftImage; } set { leftImage = value; } }
        public Image MiddleImage { get { return middleImage; } set { middleImage = value; } }
        public Image RightImage { get { return rightImage; } set { rightImage = value; } }
        /// <summary>
        /// Adds a fourth, disabled frame to each strip. When false, the disabled state is drawn
        /// with frame 0, the normal look.
        /// </summary>
        public bool ImageContainsDisableImage { get { return imageContainsDisableImage; } set { imageContainsDisableImage = value; } }
        [Description("whether the button image is in three parts or not. if yes then specify all the three images in left,middle and right. else specify image in middle image")]
        public bool ThreePartImage { get { return threePartImage; } set { threePartImage = value; } }
        /// <summary>
        /// Used only while UseIconTop is true; otherwise the icon is centered vertically.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public float IconTop { get { return iconTop; } set { iconTop = value; base.Refresh(); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), Category("Appearance")]
        public bool UseIconTop { get { return useIconTop; } set { useIconTop = value; base.Refresh(); } }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public float IconLeft { get { return iconLeft; } set { iconLeft = value; base.Refresh(); } }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public bool UseIconLeft { get { return useIconLeft; } set { useIconLeft = value; base.Refresh(); } }
        /// <summary>
        /// The new icon is shown at once only if the pointer is over the control. Otherwise it
        /// waits for the next hover transition.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), Category("Appearance")]
        public Image HoverIcon { get { return hoverIcon; } set { hoverIcon = value; if (isHovered) { currentIcon = value; } base.Refresh(); } }
        
       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), Category("Appearance")]
        public Image DownIcon { get { return downIcon; } set { downIcon = value; if (isPressed) { currentIcon = value; } base.Refresh(); } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), Category("Appearance")]
        public Image NormalIcon { get { return normalIcon; } set { normalIcon = value; if (!isHovered && !isPressed && Enabled) { currentIcon = value; } base.Refresh(); } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), Category("Appearance")]
        public Image DisabledIcon { get { return disabledIcon; } set { disabledIcon = value; if (!Enabled) { currentIcon = value; } base.Refresh(); } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), Category("Appearance")]
        public float TextTop { get { return textTop; } set { textTop = value; base.Refresh(); } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), Category("Appearance")]
        public bool UseTextTop { get { return useTextTop; } set { useTextTop = value; base.Refresh(); } }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public float TextLeft { get { return textLeft; } set { textLeft = value; base.Refresh(); } }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public bool UseTextLeft { get { return useTextLeft; } set { useTextLeft = value; base.Refresh(); } }

        /// <summary>
        /// Pixels the text moves right while pressed, giving a pushed look; the icon is not
        /// shifted. The constructor sets 1 to match DefaultValue.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance"), DefaultValue(1)]
        public int DownShiftToRight { get { return downShiftToRight; } set { downShiftToRight = value; base.Refresh(); } }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance"), DefaultValue(1)]
        public int DownShiftToBottom { get { return downShiftToBottom; } set { downShiftToBottom = value; base.Refresh(); } }

        /// <summary>
        /// The hover, down and normal setters swap the displayed base image only when their state
        /// is the active one; DisabledBackImage only stores its value.
        /// </summary>
        [Category("Appearance")]
        private Image HoverBackImage { get { return hoverBackImage; } set { hoverBackImage = value; if (isHovered) { base.Image = value; } } }
        [Category("Appearance")]
        private Image DownBackImage { get { return downBackImage; } set { downBackImage = value; if (isPressed) { base.Image = value; } } }
        [Category("Appearance")]
        private Image NormalBackImage { get { return normalBackImage; } set { normalBackImage = value; if (!isHovered && !isPressed && Enabled) { base.Image = value; } } }
        [CategoryAttribute("Appearance")]
        private Image DisabledBackImage { get { return disabledBackImage; } set { disabledBackImage = value; } }
        /// <summary>
        /// While enabled, the new color is applied at once regardless of hover or press. While
        /// disabled, it is shown only if DisabledForeColor is empty.
        /// </summary>
        [Browsable(true), Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color NormalForeColor
        {
            get { return normalForeColor; }
            set
            {
                normalForeColor = value;
                if (!Enabled)
                {
                    if (!disabledForeColor.IsEmpty)
                    {
                        base.ForeColor = disabledForeColor;
                    }
                    else
                    {
                        base.ForeColor = normalForeColor;
                    }
                }
                else
                {
                    base.ForeColor = value;
                }
                base.Refresh();
            }
        }
        /// <summary>
        /// Only stored here; an empty value makes the pressed state use NormalForeColor.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public Color DownForeColor
        {
            get { return downForeColor; }
            set
            {
                downForeColor = value;
                base.Refresh();
            }
        }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public Color HoverForeColor
        {
            get { return hoverForeColor; }
            set
            {
                hoverForeColor = value;
                base.Refresh();
            }
        }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public Color DisabledForeColor
        {
            get { return disabledForeColor; }
            set
            {
                disabledForeColor = value;
                base.Refresh();
            }
        }
        /// <summary>
        /// Re-exposes Text in the designer's Appearance category; OnTextChanged repaints when it
        /// changes.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public override string Text { get { return base.Text; } set { base.Text = value; } }

        /// <summary>
        /// Hides the base property with new, so the state restore below runs only when Enabled is
        /// set through this class's type. A set through a Control or PictureBox reference changes
        /// base.Enabled alone. Reads of Enabled inside the class go through this getter and return
        /// base.Enabled.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public new bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                // Fore color and font fall back to the normal ones. The back image and icon,
                // however, are replaced only when a disabled one exists, so otherwise the previous
                // image and icon stay on screen.
                if (!Enabled)
                {
                    if (!disabledForeColor.IsEmpty)
                    {
                        base.ForeColor = disabledForeColor;
                    }
                    else
                    {
                        base.ForeColor = normalForeColor;
                    }
                    if (disabledFont != null)
                    {
                        Font = disabledFont;
                    }
                    else
                    {
                        Font = normalFont;
                    }

                    if (disabledBackImage != null)
                    {
                        Image = disabledBackImage;
                    }

                    // Set even when the strips have no disabled frame; OnPaint then maps it to
                    // frame 0.
                    imageState = ImageState.disabledImage;

                    if (disabledIcon != null)
                    {
                        currentIcon = disabledIcon;
                    }
                }
                else
                {
                    // Re-enabling restores whichever state the flags describe, with pressed taking
                    // priority over hover. The look then matches the pointer without waiting for a
                    // mouse event.
                    if (isPressed)
                    {
                        if (!downForeColor.IsEmpty)
                        {
                            base.ForeColor = downForeColor;
                        }
                        else
                        {
                            base.ForeColor = normalForeColor;
                        }
                        if (downFont != null)
                        {
                            base.Font = downFont;
                        }
                        else
                        {
                            base.Font = normalFont;
                        }
                        // The comparisons skip reassigning the image and icon when the down ones
                        // are already shown.
                        if (downBackImage != null && base.Image != downBackImage)
                        {
                            base.Image = downBackImage;
                        }
                        imageState = ImageState.downImage ;
                        if (downIcon != null && currentIcon != downIcon)
                        {
                            currentIcon = downIcon;
                        }
                    }
                    else
                    {
                        if (isHovered)
                        {
                            if (!hoverForeColor.IsEmpty)
                            {
                                base.ForeColor = hoverForeColor;
                            }
                            else
                            {
                                base.ForeColor = normalForeColor;
                            }
                            if (hoverFont != null)
                            {
                                base.Font = hoverFont;
                            }
                            else
                            {
                                base.Font = normalFont;
                            }
                            if (hoverBackImage != null)
                            {
                                base.Image = hoverBackImage;
                            }
                            else
                            {
                                base.Image = normalBackImage;
                            }
                            imageState = ImageState.hoverImage ;
                            if (hoverIcon != null)
                            {
                                currentIcon = hoverIcon;
                            }
                            else
                            {
                                currentIcon = normalIcon;
                            }
                        }
                        else
                        {
                            base.ForeColor = normalForeColor;
                            if (normalFont != null)
                            {
                                base.Font = normalFont;
                            }
                            if (normalBackImage != null)
                            {
                                base.Image = normalBackImage;
                            }
                            imageState = ImageState.normalImage;
                            if (normalIcon != null)
                            {
                                currentIcon = normalIcon;
                            }
                        }

                    }
                }
            }
        }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public override Font Font { get { return base.Font; } set { base.Font = value; } }
        /// <summary>
        /// Unlike the other state fonts, setting this applies it at once, whatever state is active.
        /// It is also the fallback for any state font that is null.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public Font NormalFont
        {
            get { return normalFont; }
            set
            {
                normalFont = value;
                base.Font = normalFont;
                base.Refresh();
            }
        }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public Font DownFont
        {
            get { return downFont; }
            set
            {
                downFont = value;
                base.Refresh();
            }
        }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public Font HoverFont
        {
            get { return hoverFont; }
            set
            {
                hoverFont = value;
                base.Refresh();
            }
        }
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
        public Font DisabledFont
        {
            get { return disabledFont; }
            set
            {
                disabledFont = value;
                base.Refresh();
            }
        }
        /// <summary>
        /// The shown image is driven by the state transitions, so it is hidden from the designer
        /// and not serialized. The background image members and WaitOnLoad below are hidden the
        /// same way.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Image Image { get { return base.Image; } set { base.Image = value; } }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImageLayout BackgroundImageLayout { get { return base.BackgroundImageLayout; } set { base.BackgroundImageLayout = value; } }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Image BackgroundImage { get { return base.BackgroundImage; } set { base.BackgroundImage = value; } }
        /// <summary>
        /// Read by OnPaint only outside design mode; the constructor sets it to true.
        /// </summary>
        [Description("if this property is true then the control will resize the font to accomondate the content by default it's value is set to true")]
        public bool DecreaseFontSizeAccordingToContent { get { return decreaseFontSizeAccordingToContent; } set { decreaseFontSizeAccordingToContent = value; } }

        /// <summary>
        /// Values below 1 are clamped, e.g. 0.5 is stored as 1; the constructor default is 7.
        /// </summary>
        [Description("Minimum font size beyond which font will not reduce when DecreaseFontSizeAccordingToContent is true. This should be less then the main font size. it is upto the user to check this. Unit of this font is same as the unit of main font.")]
        public float MinimumFontSize { get { return minimumFontSize; } set { if (value < 1f) { minimumFontSize = 1f; } else { minimumFontSize = value; } } }
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool WaitOnLoad { get { return base.WaitOnLoad; } set { base.WaitOnLoad = value; } }
        public new PictureBoxSizeMode SizeMode { get { return base.SizeMode; } set { base.SizeMode = value; } }
        public new BorderStyle BorderStyle { get { return base.BorderStyle; } set { base.BorderStyle = value; } }
        /// <summary>
        /// IButtonControl member. ApplyDialogResult copies it to the owning form on each click
        /// unless it is None.
        /// </summary>
        public DialogResult DialogResult { get { return dialogResult; } set { dialogResult = value; } }
        public void NotifyDefault(bool value)
        {
            isDefault = value;
        }
        /// <summary>
        /// Calls base.OnClick directly, skipping this class's OnClick override. A keyboard click
        /// therefore always raises Click and never RightClick, whatever isNonLeftClick holds.
        /// </summary>
        public void PerformClick()
        {
            ApplyDialogResult();
            base.OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing when the control is not on a form or the result is None. Setting a Form's
        /// DialogResult to another value closes a modally shown form.
        /// </summary>
        private void ApplyDialogResult()
        {
            Form form = FindForm();
            if (form != null && dialogResult != DialogResult.None)
            {
                form.DialogResult = dialogResult;
            }
        }

        /// <summary>
        /// Runs on every move, so it re-applies the hover look, or the down look while pressed,
        /// each time the pointer moves.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            isHovered = true;
            if (isPressed)
            {
                if (!downForeColor.IsEmpty)
                {
                    base.ForeColor = downForeColor;
                }
                else
                {
                    base.ForeColor = normalForeColor;
                }
                if (downFont != null)
                {
                    base.Font = downFont;
                }
                else
                {
                    base.Font = normalFont;
                }
                if (downBackImage != null && base.Image != downBackImage)
                {
                    base.Image = downBackImage;
                }
                imageState = ImageState.downImage;
                if (downIcon != null && currentIcon != downIcon)
                {
                    currentIcon = downIcon;
                }
            }
            else
            {
                if (!hoverForeColor.IsEmpty)
                {
                    base.ForeColor = hoverForeColor;
                }
                else
                {
                    base.ForeColor = normalForeColor;
                }
                if (hoverFont != null)
                {
                    base.Font = hoverFont;
                }
                else
                {
                    base.Font = normalFont;
                }
                if (hoverBackImage != null)
                {
                    base.Image = hoverBackImage;
                }
                else
                {
                    base.Image = normalBackImage;
                }
                imageState = ImageState.hoverImage;
                if (hoverIcon != null)
                {
                    currentIcon = hoverIcon;
                }
                else
                {
                    currentIcon = normalIcon;
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Restores all normal values unconditionally. It neither checks Enabled nor clears
        /// isPressed, so a press still in progress keeps isPressed set until OnMouseUp.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            isHovered = false;
            base.Font = normalFont;
            base.ForeColor = normalForeColor;
            base.Image = normalBackImage;
            imageState = ImageState.normalImage;
            currentIcon = normalIcon;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// A null argument comes from the keyboard path in PreProcessMessage. It counts as a left
        /// press and skips base.OnMouseDown, so no MouseDown event is raised.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e != null && e.Button != MouseButtons.Left)
            {
                isNonLeftClick = true;
            }
            if (!isNonLeftClick)
            {
                // OnMouseUp(null) resets flags and visuals first. isPressed must be set after that
                // call, because OnMouseUp clears it.
                this.Focus();
                OnMouseUp(null);
                isPressed = true;
                if (!downForeColor.IsEmpty)
                {
                    base.ForeColor = downForeColor;
                }
                else
                {
                    base.ForeColor = normalForeColor;
                }
                if (downFont != null)
                {
                    base.Font = downFont;
                }
                else
                {
                    base.Font = normalFont;
                }
                // Without a DownBackImage the current back image stays; the fore color and font,
                // by contrast, fall back to normal.
                if (downBackImage != null)
                {
                    base.Image = downBackImage;
                }
                imageState = ImageState.downImage;
                if (downIcon != null)
                {
                    currentIcon = downIcon;
                }
            }
            if (e != null)
            {
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// Also called with null by OnMouseDown, PreProcessMessage and OnLostFocus to reset state;
        /// base.OnMouseUp is then skipped, so no MouseUp event fires. It always clears isPressed
        /// and isNonLeftClick before choosing the hover, normal or disabled look.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            isPressed = false;
            isNonLeftClick = false;
            if (Enabled)
            {
                if (isHovered)
                {
                    if (!hoverForeColor.IsEmpty)
                    {
                        base.ForeColor = hoverForeColor;
                    }
                    else
                    {
                        base.ForeColor = normalForeColor;
                    }
                    if (hoverFont != null)
                    {
                        base.Font = hoverFont;
                    }
                    else
                    {
                        base.Font = normalFont;
                    }
                    if (hoverBackImage != null)
                    {
                        base.Image = hoverBackImage;
                    }
                    else
                    {
                        base.Image = normalBackImage;
                    }
                    imageState = ImageState.hoverImage;
                    if (hoverIcon != null)
                    {
                        currentIcon = hoverIcon;
                    }
                    else
                    {
                        currentIcon = normalIcon;
                    }
                }
                else
                {
                    base.ForeColor = normalForeColor;
                    if (normalFont != null)
                    {
                        base.Font = normalFont;
                    }
                    base.Image = normalBackImage;
                    imageState = ImageState.normalImage;
                    currentIcon = normalIcon;
                }
            }
            else
            {
                // Unlike the Enabled setter, this branch falls back to the normal back image and
                // icon when no disabled ones exist.
                if (!disabledForeColor.IsEmpty)
                {
                    base.ForeColor = disabledForeColor;
                }
                else
                {
                    base.ForeColor = normalForeColor;
                }
                if (disabledFont != null)
                {
                    base.Font = disabledFont;
                }
                else
                {
                    base.Font = normalFont;
                }

                if (disabledBackImage != null)
                {
                    base.Image = disabledBackImage;
                }
                else
                {
                    base.Image = normalBackImage;
                }
                imageState = ImageState.disabledImage;
                if (disabledIcon != null)
                {
                    currentIcon = disabledIcon;
                }
                else
                {
                    currentIcon = normalIcon;
                }
            }
            if (e != null)
            {
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Handles keys before normal dispatch. Only the Space and Enter messages handled here
        /// return true; other keys, including Tab and arrow keys, go to the base handling.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            // Message 0x101: a pending press started by code 0x20 completes as a click on release
            // of that code. Release of 0x1b or 9 cancels it without a click, and that cancel case
            // still passes the message to the base.
            if (msg.Msg == 0x101)
            {
                if (isSpaceDown)
                {
                    if ((int)msg.WParam == 0x20)
                    {
                        // The down look is cleared before the click is raised.
                        OnMouseUp(null);
                        this.PerformClick();
                        return true;
                    }
                    else if ((int)msg.WParam == 0x1b || (int)msg.WParam == 9)
                    {
                        isSpaceDown = false;
                        OnMouseUp(null);
                    }
                }
                return base.PreProcessMessage(ref msg);
            }
            // Message 0x100: code 0x20 only shows the down look and defers the click to key
            // release, while 13 clicks at once on key down.
            if (msg.Msg == 0x100)
            {
                if ((int)msg.WParam == 0x20)
                {
                    isSpaceDown = true;
                    OnMouseDown(null);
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
        /// Ends any keyboard press without a click, so focus moving away while the key is held does
        /// not leave the down look behind.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            isSpaceDown = false;
            OnMouseUp(null);
            base.OnLostFocus(e);
       }


        /// <summary>
        /// Defaults here match the DefaultValue(1) attributes on the shift properties. Double
        /// buffering with AllPaintingInWmPaint reduces flicker from the several DrawImage and
        /// DrawString calls in OnPaint.
        /// </summary>
        public cMultiResButton()
        {
            downShiftToRight = 1;
            downShiftToBottom = 1;
            decreaseFontSizeAccordingToContent = true;
            minimumFontSize = 7f;
            threePartImage = true;
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
        /// <summary>
        /// Copies d into a new Bitmap, then clones rectangle e out of it; e must lie inside the
        /// image. The using block disposes the intermediate copy, while the returned clone belongs
        /// to the caller, which must dispose it.
        /// </summary>
        private static Image CropImage(Image d, Rectangle e)
        {
            using (Bitmap g = new Bitmap(d))
            {
                return g.Clone(e, g.PixelFormat);
            }
        }
        /// <summary>
        /// The drawing order sets the layering: base.OnPaint draws the PictureBox image, then the
        /// strip frame, then the text, then the icon on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(pe);
            if (threePartImage)
            {
                // All three strips must be set; if any is null, nothing is drawn from them.
                if (leftImage != null & middleImage != null & rightImage != null)
                {
                    var s = new ImageAttributes();
                    s.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);
                    int z = 3;
                    if (imageContainsDisableImage)
                    {
                        z = 4;
                    }
                    // Frame widths come from integer division of each strip's width by the frame
                    // count. For example, a 40-pixel left strip with 4 frames gives w = 10, and
                    // any remainder pixels at the strip's end are never drawn.
                    int w = leftImage.Width / z;
                    int m = rightImage.Width / z;
                    int l = middleImage.Width / z;

                    // r is the width left for the middle between the caps. For example, Width 120
                    // with 10-pixel caps gives r = 100, which assumes the control is at least as
                    // wide as both caps together.
                    int r = Width - (w + m);

                    int p = (int)imageState;

                    // Without a disabled frame, index 3 would point past the third frame, so the
                    // disabled state falls back to frame 0.
                    if (imageState == ImageState.disabledImage && !imageContainsDisableImage)
                    {
                        p = 0;
                    }

                    // Source offsets are frame index times frame width; for example, hover (2)
                    // with w = 10 starts at x = 20 in the left strip.
                    var q = p * w;
                    var d = p * l;
                    var h = p * m;

                    // Cropping the frame into its own bitmap means the stretched draw has only
                    // this frame's pixels to sample, so the neighbouring frame in the strip cannot
                    // bleed into its edges.
                    var x = CropImage(middleImage, new Rectangle(d, 0, l, middleImage.Height));

                    // The caps are drawn at their frame width and natural height; only the middle
                    // is stretched horizontally to r. Heights are not scaled to the control.
                    pe.Graphics.DrawImage(leftImage, new Rectangle(0, 0, w, leftImage.Height), q, 0, w, leftImage.Height, GraphicsUnit.Pixel);
                    pe.Graphics.DrawImage(x, new Rectangle(w, 0, r, middleImage.Height), 0, 0, l, middleImage.Height, GraphicsUnit.Pixel, s);
                    pe.Graphics.DrawImage(rightImage, new Rectangle(w + r, 0, m, rightImage.Height), h, 0, m, rightImage.Height, GraphicsUnit.Pixel);
                    x.Dispose();
                    s.Dispose();
                }
            }
            else
            {
                if (middleImage != null)
                {
                    var s = new ImageAttributes();
                    s.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);
                    int z = 3;
                    if (imageContainsDisableImage)
                    {
                        z = 4;
                    }
                    // Without caps, the middle frame stretches across the whole control width.
                    int t = Width;
                    int l = middleImage.Width / z;
                    int p = (int) imageState;
                    if (imageState == ImageState.disabledImage && !imageContainsDisableImage)
                    {
                        p = 0;
                    }
                    var d = p * l;
                    var x = CropImage(middleImage, new Rectangle(d, 0, l, middleImage.Height));
                    pe.Graphics.DrawImage(x, new Rectangle(0, 0, t, middleImage.Height), 0, 0, l, middleImage.Height, GraphicsUnit.Pixel, s);
                    x.Dispose();
                    s.Dispose();
                }

            }
            if (!String.IsNullOrEmpty(this.Text) && pe != null && base.Font != null)
            {
                var brush = new SolidBrush(this.ForeColor);

                // This measurement is the one used for positioning when shrinking is off or in
                // design mode.
                var s = pe.Graphics.MeasureString(base.Text, base.Font);
                PointF textPoint = new PointF();


                // Shrinking is skipped in design mode, so the designer keeps showing the font as
                // it was set.
                if (!DesignMode && decreaseFontSizeAccordingToContent)
                {
                    // With a fixed TextLeft, the room for text shrinks by that offset; the
                    // control's right edge is the limit either way.
                    float width = this.Width;
                    if (useTextLeft)
                    {
                        width -= textLeft;
                    }

                    // Measuring at MinimumFontSize first decides the path. If even that size is
                    // too wide, the font is set straight to the minimum; otherwise the loop below
                    // shrinks one unit at a time.
                    var newf = new Font(base.Font.FontFamily, minimumFontSize, base.Font.Style, base.Font.Unit);

                    s = pe.Graphics.MeasureString(base.Text, newf);

                    if (s.Width <= width)
                    {
                        s = pe.Graphics.MeasureString(base.Text, base.Font);
                        // A size different from the one this method left last time means the font
                        // was changed elsewhere, so it becomes the new starting size.
                        if (base.Font.Size != lastFontSize)
                        {
                            originalFontSize = base.Font.Size;
                        }
                        float fontSize = originalFontSize;

                        // The loop runs only while the current font is too wide, so a font that
                        // already fits is kept even if it is smaller than originalFontSize. For
                        // example, with width 100, original 12, and text measuring 130, 119, 108
                        // and 97 at sizes 12 to 9, the loop sets 11, then 10, then 9, and stops.
                        while (s.Width > width)
                        {
                            fontSize -= 1;
                            if (fontSize <= 1f)
                            {
                                break;
                            }


                            // Assigning Font goes through the overridden property; lastFontSize
                            // then records the result, so the next paint recognises this size as
                            // its own.
                            Font  = new Font(base.Font.FontFamily, fontSize, base.Font.Style, base.Font.Unit);

                            s = pe.Graphics.MeasureString(base.Text, base.Font);
                        }
                    }
                    else
                    {
                        Font = newf;
                    }
                    lastFontSize = base.Font.Size;
                }

                if (useTextTop)
                {
                    textPoint.Y = textTop;
                }
                else
                {
                    // Height / 2 is integer division before the float subtraction; for example,
                    // Height 25 and text height 15 give 12 - 7.5 = 4.5.
                    textPoint.Y = (float)(((this.Height / 2) - (s.Height / 2)));
                }
                if (useTextLeft)
                {
                    textPoint.X = textLeft;
                }
                else
                {
                    textPoint.X = (float)(((this.Width / 2) - (s.Width / 2)));
                }
                // Only the text is shifted while pressed. s still holds the measurement at the
                // final font, so centering above used the shrunk size.
                if (isPressed)
                {
                    textPoint.X = textPoint.X + downShiftToRight;
                    textPoint.Y = textPoint.Y + downShiftToBottom;
                }

                pe.Graphics.DrawString(this.Text, base.Font, brush, textPoint);
            }

            #region For icon
            // The icon is drawn at its own pixel size, never scaled, and is not shifted while
            // pressed. Centering uses integer division; for example, Height 25 and a 16-pixel icon
            // give 12 - 8 = 4.
            if (pe != null && currentIcon != null)
            {
                var sp = new PointF();

                if (useIconTop)
                {
                    sp.Y = iconTop;
                }
                else
                {
                    sp.Y = (float)(((this.Height / 2) - (currentIcon.Height / 2)));
                }
                if (useIconLeft)
                {
                    sp.X = iconLeft;
                }
                else
                {
                    sp.X = (float)(((this.Width / 2) - (currentIcon.Width / 2)));
                }
                
                pe.Graphics.DrawImage(currentIcon, new RectangleF(sp.X, sp.Y, currentIcon.Width, currentIcon.Height));

            }

            #endregion

        }
        /// <summary>
        /// Repaints before raising TextChanged, so the new text is drawn at once, and re-fitted if
        /// shrinking is on.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            this.Refresh();
            base.OnTextChanged(e);
        }
        /// <summary>
        /// isNonLeftClick routes the click. A left click applies DialogResult and raises Click; any
        /// other button raises only RightClick and leaves the form's DialogResult unchanged.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!isNonLeftClick)
            {
                ApplyDialogResult();
                base.OnClick(e);
            }
            else
            {
                if (this.RightClick != null)
                {
                    RightClick(this, e);
                }
            }
        }

        /// <summary>
        /// The numeric values are frame positions in the image strips, so their order must match
        /// the frame order in the images; disabledImage (3) needs a fourth frame.
        /// </summary>
        private enum ImageState
        {
            normalImage = 0,
            downImage = 1,
            hoverImage = 2,
            disabledImage = 3
        }
    }
}
