/*
 * Draws a PictureBox as a clickable tab in a group made of sibling tabs that share one parent and
 * one GroupName. Checking one tab unchecks the others, and the checked tab grows by IncreaseTop
 * above and IncreaseBottom below. Each of four looks (normal, hover, down, disabled) has its own
 * image, icon, fore color, font and sub-heading font and color. The mouse handlers, the Enabled
 * and Checked setters and CheckInGroup copy one look into base.Image, _currentIcon, ForeColor,
 * Font and the current sub-heading fields, and OnPaint draws from those. Space and Enter become
 * press, release and click in PreProcessMessage, and a non-left press makes the next click raise
 * RightClick instead.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace System.Windows.Forms
{
    /// <summary>
    /// Implementing IButtonControl lets a form use the tab as its AcceptButton or CancelButton; the
    /// form then calls NotifyDefault and PerformClick, and PerformClick takes the same OnClick path
    /// as a mouse click.
    /// </summary>
    public class cResultTabButton : PictureBox, IButtonControl
    {
        private DialogResult _dialogResult;

        /// <summary>
        /// The per-look images. When the tab enters a look, the matching one is copied into
        /// base.Image, which PictureBox paints and which OnPaint tests for null before drawing its
        /// own backdrop.
        /// </summary>
        private Image _hoverImage;

        private Image _downImage;

        private Image _normalImage;

        private Image _disabledImage;

        /// <summary>
        /// Set by OnMouseMove on an unchecked tab. Cleared by OnMouseLeave, by disabling and by
        /// Checked = false. On release and on unchecking it picks the hover look over the normal
        /// one.
        /// </summary>
        private bool _isHovered;

        /// <summary>
        /// Set by a left press on an unchecked tab. It is cleared by OnMouseUp only while the tab
        /// is unchecked, and also by disabling and by Checked = false. Click comes before MouseUp,
        /// so a click that checks the tab leaves this true until the tab is unchecked.
        /// </summary>
        private bool _isDown;

        private bool _isDefault;

        /// <summary>
        /// Set by a Space key-down. A Space key-up clicks the tab only while this is set. An Escape
        /// or Tab key-up, or losing focus while unchecked, clears it.
        /// </summary>
        private bool _isSpacePressed;

        /// <summary>
        /// CheckInGroup compares this with ==, so two tabs whose GroupName is null on both sides
        /// count as one group.
        /// </summary>
        private string _groupName;

        /// <summary>
        /// Once true, mouse movement and leaving keep the down look, and presses and releases no
        /// longer change the look.
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// True only while CheckInGroup walks the siblings. It stops the Checked setter from
        /// calling CheckInGroup again on this tab while the walk is running.
        /// </summary>
        private bool _isUpdatingGroup;

        /// <summary>
        /// The per-look fore colors. OnPaint draws Text with base.ForeColor, so a color shows only
        /// after a state change copies it there.
        /// </summary>
        private Color _normalForeColor;

        private Color _downForeColor;

        private Color _hoverForeColor;

        private Color _disabledForeColor;

        /// <summary>
        /// The per-look fonts. A null font means that look keeps whatever Font is already set,
        /// except in OnMouseLeave, which assigns _normalFont even when it is null.
        /// </summary>
        private Font _normalFont;

        private Font _downFont;

        private Font _hoverFont;

        private Font _disabledFont;

        /// <summary>
        /// Captured from Height in the constructor. CheckInGroup builds the expanded height from
        /// it, and ApplyUncheckedState restores Height to it.
        /// </summary>
        private int _normalHeight;

        private int _downHeight;

        /// <summary>
        /// Set by a press with any button but the left one, and cleared by every release. OnClick
        /// reads it to choose between RightClick and checking the tab.
        /// </summary>
        private bool _isRightClick;

        /// <summary>
        /// Text position overrides in pixels from the control's top-left corner. Each one applies
        /// only while its Use flag is set; otherwise OnPaint centres the text on that axis.
        /// </summary>
        private float _textTop;

        private bool _useTextTop;

        private float _textLeft;

        private bool _useTextLeft;

        /// <summary>
        /// The icon OnPaint draws last, over text and images. Every look change picks it from the
        /// per-look icons below.
        /// </summary>
        private Image _currentIcon;

        private Image _downIcon;

        private Image _hoverIcon;

        private Image _normalIcon;

        private Image _disabledIcon;

        /// <summary>
        /// Icon position overrides in pixels. Each one applies only while its Use flag is set;
        /// otherwise the icon is centred on that axis.
        /// </summary>
        private float _iconLeft;

        private float _iconTop;

        private bool _useIconLeft;

        private bool _useIconTop;

        /// <summary>
        /// OnPaint draws a border only when this is above zero, and then only on the left, top and
        /// right edges.
        /// </summary>
        private int _borderWidth;

        private Color _borderColor;

        /// <summary>
        /// Pixels added above and below the normal height while checked. OnPaint also subtracts
        /// both from Height when it centres text on a checked tab.
        /// </summary>
        private int _increaseTop;

        private int _increaseBottom;

        /// <summary>
        /// True while the checked growth is applied. CheckInGroup grows the tab only when this is
        /// false, and ApplyUncheckedState shrinks it only when this is true, so repeated checks or
        /// unchecks move the tab just once.
        /// </summary>
        private bool _isExpanded;

        /// <summary>
        /// When set, a checked tab's client area is cleared to white, and an unchecked tab draws
        /// only the first backdrop image at its natural size instead of the three-slice layout.
        /// </summary>
        private bool _drawSinglePixelImage;

        private bool _subHeadingDisplay;

        /// <summary>
        /// Starts as an empty string, so OnPaint skips the sub-heading until text is given even
        /// when SubHeadingDisplay is on.
        /// </summary>
        private string _subHeading;

        /// <summary>
        /// Color.Empty until a look is applied. OnPaint then falls back to
        /// SubHeadingNormalForeColor.
        /// </summary>
        private Color _currentSubHeadingForeColor;

        private Color _SubHeadingNormalForeColor;

        private Color _SubHeadingDownForeColor;

        private Color _SubHeadingHoverForeColor;

        private Color _SubHeadingDisabledForeColor;

        /// <summary>
        /// Null until a look with a non-null sub-heading font is applied. OnPaint then falls back
        /// to SubHeadingNormalFont.
        /// </summary>
        private Font _currentSubHeadingFont;

        private Font _SubHeadingNormalFont;

        private Font _SubHeadingHoverFont;

        private Font _SubHeadingDisabledFont;

        private Font _SubHeadingDownFont;

        /// <summary>
        /// Sub-heading position overrides. They work like the Text ones but are separate, so both
        /// strings can be placed apart.
        /// </summary>
        private float _SubHeadingTextLeft;

        private float _SubHeadingTextTop;

        private bool _SubHeadingUseTextLeft;

        private bool _SubHeadingUseTextTop;

        /// <summary>
        /// Raised from OnClick in place of checking the tab and in place of the Click event when
        /// the press was not a left-button press.
        /// </summary>
        public event delRightClick RightClick;

        public cResultTabButton()
        {
            _subHeading = string.Empty;
            // Both heights are taken from whatever Height the control has while it is built. Later
            // Size changes from the designer do not update them, so NormalHeight has to be set to
            // match.
            _normalHeight = Height;
            _downHeight = Height;
            // OnPaint draws several layers one over another, and painting all of them into one
            // buffer keeps the partial layers from showing while the tab repaints.
            DoubleBuffered = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public int IncreaseTop
        {
            get
            {
                return _increaseTop;
            }
            set
            {
                // CheckInGroup subtracts this from Top, and ApplyUncheckedState adds back the
                // value held at the time it runs. A change made while the tab is checked therefore
                // alters where the tab ends up after unchecking.
                _increaseTop = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public int IncreaseBottom
        {
            get
            {
                return _increaseBottom;
            }
            set
            {
                _increaseBottom = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public int BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                _borderWidth = value;
                Refresh();
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public float IconTop
        {
            get
            {
                return _iconTop;
            }
            set
            {
                _iconTop = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool UseIconTop
        {
            get
            {
                return _useIconTop;
            }
            set
            {
                _useIconTop = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public float IconLeft
        {
            get
            {
                return _iconLeft;
            }
            set
            {
                _iconLeft = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool UseIconLeft
        {
            get
            {
                return _useIconLeft;
            }
            set
            {
                _useIconLeft = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Image HoverIcon
        {
            get
            {
                return _hoverIcon;
            }
            set
            {
                // The new icon replaces the current one at once only while the pointer hovers.
                // Otherwise it is used the next time the hover look is applied.
                _hoverIcon = value;
                if (_isHovered)
                {
                    _currentIcon = value;
                }
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Image DownIcon
        {
            get
            {
                return _downIcon;
            }
            set
            {
                // The icon becomes current at once only while a press is held.
                _downIcon = value;
                if (_isDown)
                {
                    _currentIcon = value;
                }
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Image NormalIcon
        {
            get
            {
                return _normalIcon;
            }
            set
            {
                // The icon replaces the current one only in the resting, enabled look. Enabled
                // here is the hiding property, which reads base.Enabled.
                _normalIcon = value;
                if (!_isHovered && !_isDown && Enabled)
                {
                    _currentIcon = value;
                }
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Image DisabledIcon
        {
            get
            {
                return _disabledIcon;
            }
            set
            {
                // While the tab is disabled the icon is shown at once.
                _disabledIcon = value;
                if (!Enabled)
                {
                    _currentIcon = value;
                }
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public float TextTop
        {
            get
            {
                return _textTop;
            }
            set
            {
                _textTop = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool UseTextTop
        {
            get
            {
                return _useTextTop;
            }
            set
            {
                _useTextTop = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public float TextLeft
        {
            get
            {
                return _textLeft;
            }
            set
            {
                _textLeft = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public bool UseTextLeft
        {
            get
            {
                return _useTextLeft;
            }
            set
            {
                _useTextLeft = value;
                Refresh();
            }
        }

        [Category("Appearance")]
        public bool DrawSinglePixelImage
        {
            get
            {
                return _drawSinglePixelImage;
            }
            set
            {
                // No Refresh here, so the change appears at the next repaint.
                _drawSinglePixelImage = value;
            }
        }

        [Category("Appearance")]
        public Image HoverImage
        {
            get
            {
                return _hoverImage;
            }
            set
            {
                _hoverImage = value;
                if (_isHovered)
                {
                    // Image is the hiding property, which forwards to base.Image. The new image is
                    // shown at once only while hovered.
                    Image = value;
                }
                Refresh();
            }
        }

        [Category("Appearance")]
        public Image DownImage
        {
            get
            {
                return _downImage;
            }
            set
            {
                _downImage = value;
                if (_isDown)
                {
                    Image = value;
                }
                Refresh();
            }
        }

        [Category("Appearance")]
        public Image NormalImage
        {
            get
            {
                return _normalImage;
            }
            set
            {
                _normalImage = value;
                if (!_isHovered && !_isDown && Enabled)
                {
                    Image = value;
                }
                Refresh();
            }
        }

        [Category("Appearance")]
        public Image DisabledImage
        {
            get
            {
                return _disabledImage;
            }
            set
            {
                _disabledImage = value;
                if (!Enabled)
                {
                    Image = value;
                }
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Refresh forces an immediate synchronous repaint. OnTextChanged also refreshes
                // when the text changes.
                base.Text = value;
                Refresh();
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color NormalForeColor
        {
            get
            {
                return _normalForeColor;
            }
            set
            {
                // This is the only per-look color that also writes base.ForeColor at once,
                // whatever the current look. A hovered or checked tab shows the normal color until
                // its next state change.
                _normalForeColor = value;
                base.ForeColor = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Color DownForeColor
        {
            get
            {
                return _downForeColor;
            }
            set
            {
                // Refresh alone does not show this color, because OnPaint reads base.ForeColor. It
                // appears on the next press, check or mouse move over a checked tab.
                _downForeColor = value;
                Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public Color HoverForeColor
        {
            get
            {
                return _hoverForeColor;
            }
            set
            {
                _hoverForeColor = value;
                Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public Color DisabledForeColor
        {
            get
            {
                return _disabledForeColor;
            }
            set
            {
                _disabledForeColor = value;
                Refresh();
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Every Font assignment in this class passes through here. In design mode the
                // designer's Font edits are also copied into NormalFont. Setting null makes the
                // control take its parent's font again.
                base.Font = value;
                if (base.DesignMode)
                {
                    NormalFont = base.Font;
                }
                Refresh();
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font NormalFont
        {
            get
            {
                return _normalFont;
            }
            set
            {
                // The visible Font changes only when a normal look is applied next, for example by
                // OnMouseLeave or by unchecking.
                _normalFont = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Font DownFont
        {
            get
            {
                return _downFont;
            }
            set
            {
                _downFont = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Font HoverFont
        {
            get
            {
                return _hoverFont;
            }
            set
            {
                _hoverFont = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Font DisabledFont
        {
            get
            {
                return _disabledFont;
            }
            set
            {
                _disabledFont = value;
                Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public int NormalHeight
        {
            get
            {
                return _normalHeight;
            }
            set
            {
                // Does not resize the control. It takes effect the next time the tab is checked or
                // unchecked.
                _normalHeight = value;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public int DownHeight
        {
            get
            {
                return _downHeight;
            }
            set
            {
                _downHeight = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                // The look is chosen in priority order: disabled, then pressed, then hovered, then
                // normal. The disabled branch also drops the press and hover flags so re-enabling
                // starts from the normal look.
                if (!Enabled)
                {
                    _isDown = false;
                    _isHovered = false;
                    base.ForeColor = _disabledForeColor;
                    if (_disabledFont != null)
                    {
                        // This goes through the Font override, which repaints and in design mode
                        // also overwrites NormalFont.
                        Font = _disabledFont;
                    }
                    if (_disabledImage != null)
                    {
                        base.Image = _disabledImage;
                    }
                    if (_disabledIcon != null)
                    {
                        _currentIcon = _disabledIcon;
                    }
                    if (_SubHeadingDisabledFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingDisabledFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingDisabledForeColor;
                }
                else if (_isDown)
                {
                    base.ForeColor = _downForeColor;
                    if (_downFont != null)
                    {
                        Font = _downFont;
                    }
                    if (_downImage != null && base.Image != _downImage)
                    {
                        base.Image = _downImage;
                    }
                    if (_downIcon != null && _currentIcon != _downIcon)
                    {
                        _currentIcon = _downIcon;
                    }
                    if (_SubHeadingDownFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingDownFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingDownForeColor;
                }
                else if (_isHovered)
                {
                    base.ForeColor = _hoverForeColor;
                    if (_hoverFont != null)
                    {
                        Font = _hoverFont;
                    }
                    // With no hover image or hover icon set, the normal one is shown, so hovering
                    // never leaves a stale down image.
                    if (_hoverImage != null)
                    {
                        base.Image = _hoverImage;
                    }
                    else
                    {
                        base.Image = _normalImage;
                    }
                    if (_hoverIcon != null)
                    {
                        _currentIcon = _hoverIcon;
                    }
                    else
                    {
                        _currentIcon = _normalIcon;
                    }
                    if (_SubHeadingHoverFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingHoverFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingHoverForeColor;
                }
                else
                {
                    base.ForeColor = _normalForeColor;
                    if (_normalFont != null)
                    {
                        Font = _normalFont;
                    }
                    if (_normalImage != null)
                    {
                        base.Image = _normalImage;
                    }
                    if (_normalIcon != null)
                    {
                        _currentIcon = _normalIcon;
                    }
                    if (_SubHeadingNormalFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingNormalFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingNormalForeColor;
                }
            }
        }

        /// <summary>
        /// Hidden from the Properties window and not serialized, because the per-look image
        /// properties manage base.Image. A direct assignment lasts only until the next state change
        /// replaces it.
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

        /// <summary>
        /// Hidden from the designer and not serialized. The getter and setter forward to PictureBox
        /// unchanged.
        /// </summary>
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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Design")]
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                // Changing the name does not uncheck anything by itself. It only changes which
                // siblings the next CheckInGroup compares against.
                _groupName = value;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public bool Checked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // The flag is stored before CheckInGroup runs. With no Parent yet, for example
                // before the tab is added to a container, CheckInGroup does nothing, so Checked
                // reads true but the down look and the growth are not applied.
                _isChecked = value;
                if (_isChecked)
                {
                    // Setting true on an already-checked tab runs CheckInGroup again. The
                    // _isExpanded guard keeps the tab from growing twice.
                    if (!_isUpdatingGroup)
                    {
                        CheckInGroup();
                    }
                }
                else
                {
                    // Clearing both flags first means ApplyUncheckedState picks the normal look,
                    // or the disabled one when the control is disabled, never hover.
                    _isDown = false;
                    _isHovered = false;
                    ApplyUncheckedState();
                    Refresh();
                }
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool SubHeadingDisplay
        {
            get
            {
                return _subHeadingDisplay;
            }
            set
            {
                _subHeadingDisplay = value;
                Refresh();
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string SubHeading
        {
            get
            {
                return _subHeading;
            }
            set
            {
                _subHeading = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public Font SubHeadingNormalFont
        {
            get
            {
                return _SubHeadingNormalFont;
            }
            set
            {
                _SubHeadingNormalFont = value;
                // Only in design mode does the current sub-heading font follow this. At run time
                // it is set by look changes or by OnPaint's fallback when it is still null.
                if (base.DesignMode)
                {
                    _currentSubHeadingFont = _SubHeadingNormalFont;
                }
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public Font SubHeadingHoverFont
        {
            get
            {
                return _SubHeadingHoverFont;
            }
            set
            {
                _SubHeadingHoverFont = value;
                Refresh();
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font SubHeadingDisabledFont
        {
            get
            {
                return _SubHeadingDisabledFont;
            }
            set
            {
                _SubHeadingDisabledFont = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public Font SubHeadingDownFont
        {
            get
            {
                return _SubHeadingDownFont;
            }
            set
            {
                _SubHeadingDownFont = value;
                Refresh();
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color SubHeadingNormalForeColor
        {
            get
            {
                return _SubHeadingNormalForeColor;
            }
            set
            {
                _SubHeadingNormalForeColor = value;
                Refresh();
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color SubHeadingDownForeColor
        {
            get
            {
                return _SubHeadingDownForeColor;
            }
            set
            {
                _SubHeadingDownForeColor = value;
                Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public Color SubHeadingHoverForeColor
        {
            get
            {
                return _SubHeadingHoverForeColor;
            }
            set
            {
                _SubHeadingHoverForeColor = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Browsable(true)]
        public Color SubHeadingDisabledForeColor
        {
            get
            {
                return _SubHeadingDisabledForeColor;
            }
            set
            {
                _SubHeadingDisabledForeColor = value;
                Refresh();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool SubHeadingUseTextLeft
        {
            get
            {
                return _SubHeadingUseTextLeft;
            }
            set
            {
                _SubHeadingUseTextLeft = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public float SubHeadingTextLeft
        {
            get
            {
                return _SubHeadingTextLeft;
            }
            set
            {
                _SubHeadingTextLeft = value;
                Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public bool SubHeadingUseTextTop
        {
            get
            {
                return _SubHeadingUseTextTop;
            }
            set
            {
                _SubHeadingUseTextTop = value;
                Refresh();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public float SubHeadingTextTop
        {
            get
            {
                return _SubHeadingTextTop;
            }
            set
            {
                _SubHeadingTextTop = value;
                Refresh();
            }
        }

        /// <summary>
        /// Puts the look that matches Enabled and _isHovered back in place and undoes the checked
        /// growth. It returns true when all steps complete and false if any step threw.
        /// </summary>
        private bool ApplyUncheckedState()
        {
            bool result = false;
            try
            {
                if (!Enabled)
                {
                    if (_disabledImage != null)
                    {
                        if (base.Image != _disabledImage)
                        {
                            base.Image = _disabledImage;
                        }
                    }
                    else if (base.Image == _downImage)
                    {
                        base.Image = _normalImage;
                    }
                    if (_disabledIcon != null && _currentIcon != _disabledIcon)
                    {
                        _currentIcon = _disabledIcon;
                    }
                    base.ForeColor = _disabledForeColor;
                    if (_disabledFont != null)
                    {
                        Font = _disabledFont;
                    }
                    if (_SubHeadingDisabledFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingDisabledFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingDisabledForeColor;
                }
                else if (_isHovered)
                {
                    if (_hoverImage != null && base.Image != _hoverImage)
                    {
                        base.Image = _hoverImage;
                    }
                    if (_hoverIcon != null && _currentIcon != _hoverIcon)
                    {
                        _currentIcon = _hoverIcon;
                    }
                    base.ForeColor = _hoverForeColor;
                    if (_hoverFont != null)
                    {
                        Font = _hoverFont;
                    }
                    if (_SubHeadingHoverFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingHoverFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingHoverForeColor;
                }
                else
                {
                    // The resting look assigns the normal image and icon even when they are null,
                    // which clears any down image or icon left from the checked state.
                    if (base.Image != _normalImage)
                    {
                        base.Image = _normalImage;
                    }
                    if (_currentIcon != _normalIcon)
                    {
                        _currentIcon = _normalIcon;
                    }
                    base.ForeColor = _normalForeColor;
                    if (_normalFont != null)
                    {
                        Font = _normalFont;
                    }
                    if (_SubHeadingNormalFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingNormalFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingNormalForeColor;
                }
                // This undoes CheckInGroup's growth. For example, with NormalHeight 40 and
                // IncreaseTop 4, Height goes back to 40 and Top moves down 4. Both changes run
                // only when _isExpanded was set.
                if (_isExpanded)
                {
                    Height = _normalHeight;
                    Top += _increaseTop;
                }
                _isExpanded = false;
                return true;
            }
            catch (Exception)
            {
            }
            return result;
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
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }

        /// <summary>
        /// The form calls this when the tab becomes or stops being its default button; the value is
        /// kept in _isDefault.
        /// </summary>
        public void NotifyDefault(bool value)
        {
            _isDefault = value;
        }

        /// <summary>
        /// This goes through OnClick, so a programmatic click checks the tab in its group like a
        /// left click and raises Click.
        /// </summary>
        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// WinForms raises Click before MouseUp, so the flag OnMouseDown set for a non-left press
        /// still holds here and is cleared only by the release that follows.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (this._isRightClick)
            {
                if (this.RightClick != null)
                {
                    this.RightClick(this, e);
                }
                // Returning here means a right-click neither checks the tab nor raises the Click
                // event.
                return;
            }
            // Clicking a tab that is already checked does not run CheckInGroup again but still
            // raises Click.
            if (!_isChecked)
            {
                CheckInGroup();
            }
            base.OnClick(e);
        }

        /// <summary>
        /// Nothing here calls Refresh. The method relies on the Font, ForeColor and base.Image
        /// assignments to repaint, so a change to _currentIcon alone shows at the next paint.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!_isChecked)
            {
                _isHovered = true;
                // OnMouseLeave does not clear _isDown, so dragging out with the button held and
                // coming back shows the pressed look again.
                if (_isDown)
                {
                    base.ForeColor = _downForeColor;
                    if (_downFont != null)
                    {
                        Font = _downFont;
                    }
                    if (_downImage != null && base.Image != _downImage)
                    {
                        base.Image = _downImage;
                    }
                    if (_downIcon != null && _currentIcon != _downIcon)
                    {
                        _currentIcon = _downIcon;
                    }
                    if (_SubHeadingDownFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingDownFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingDownForeColor;
                }
                else
                {
                    base.ForeColor = _hoverForeColor;
                    if (_hoverFont != null)
                    {
                        Font = _hoverFont;
                    }
                    if (_hoverImage != null)
                    {
                        base.Image = _hoverImage;
                    }
                    else
                    {
                        base.Image = _normalImage;
                    }
                    if (_hoverIcon != null)
                    {
                        _currentIcon = _hoverIcon;
                    }
                    else
                    {
                        _currentIcon = _normalIcon;
                    }
                    if (_SubHeadingHoverFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingHoverFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingHoverForeColor;
                }
            }
            else
            {
                // A checked tab keeps the down look whatever the pointer does.
                base.ForeColor = _downForeColor;
                if (_downFont != null)
                {
                    Font = _downFont;
                }
                if (_downImage != null && base.Image != _downImage)
                {
                    base.Image = _downImage;
                }
                if (_downIcon != null && _currentIcon != _downIcon)
                {
                    _currentIcon = _downIcon;
                }
                if (_SubHeadingDownFont != null)
                {
                    _currentSubHeadingFont = _SubHeadingDownFont;
                }
                _currentSubHeadingForeColor = _SubHeadingDownForeColor;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!_isChecked)
            {
                _isHovered = false;
                // _normalFont is assigned even when it is null, which makes the control use its
                // parent's font.
                Font = _normalFont;
                base.ForeColor = _normalForeColor;
                base.Image = _normalImage;
                _currentIcon = _normalIcon;
                if (_SubHeadingNormalFont != null)
                {
                    _currentSubHeadingFont = _SubHeadingNormalFont;
                }
                _currentSubHeadingForeColor = _SubHeadingNormalForeColor;
            }
            else
            {
                base.ForeColor = _downForeColor;
                if (_downFont != null)
                {
                    Font = _downFont;
                }
                if (_downImage != null && base.Image != _downImage)
                {
                    base.Image = _downImage;
                }
                if (_downIcon != null && _currentIcon != _downIcon)
                {
                    _currentIcon = _downIcon;
                }
                if (_SubHeadingDownFont != null)
                {
                    _currentSubHeadingFont = _SubHeadingDownFont;
                }
                _currentSubHeadingForeColor = _SubHeadingDownForeColor;
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Keyboard and focus code calls this with null, and a null argument counts as a left
            // press.
            if (e != null && e.Button != MouseButtons.Left)
            {
                _isRightClick = true;
            }
            // On a checked tab nothing changes here, and the MouseDown event is not raised.
            if (!_isChecked)
            {
                if (!_isRightClick)
                {
                    base.ForeColor = _downForeColor;
                    if (_downFont != null)
                    {
                        Font = _downFont;
                    }
                    if (_downImage != null)
                    {
                        base.Image = _downImage;
                    }
                    if (_downIcon != null)
                    {
                        _currentIcon = _downIcon;
                    }
                    if (_SubHeadingDownFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingDownFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingDownForeColor;
                    // Focus puts keyboard messages on this control, so PreProcessMessage sees the
                    // Space and Enter keys.
                    Focus();
                    _isDown = true;
                    Refresh();
                }
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Cleared on every release, checked or not, so the next press starts with a left-click
            // assumption.
            _isRightClick = false;
            // On a checked tab nothing else happens. _isDown keeps its value and the MouseUp event
            // is not raised.
            if (!_isChecked)
            {
                _isDown = false;
                if (!Enabled)
                {
                    if (_disabledImage != null && base.Image != _disabledImage)
                    {
                        base.Image = _disabledImage;
                    }
                    if (_disabledIcon != null && _currentIcon != _disabledIcon)
                    {
                        _currentIcon = _disabledIcon;
                    }
                    base.ForeColor = _disabledForeColor;
                    if (_disabledFont != null)
                    {
                        Font = _disabledFont;
                    }
                    if (_SubHeadingDisabledFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingDisabledFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingDisabledForeColor;
                }
                else if (_isHovered)
                {
                    if (_hoverImage != null && base.Image != _hoverImage)
                    {
                        base.Image = _hoverImage;
                    }
                    if (_hoverIcon != null && _currentIcon != _hoverIcon)
                    {
                        _currentIcon = _hoverIcon;
                    }
                    base.ForeColor = _hoverForeColor;
                    if (_hoverFont != null)
                    {
                        Font = _hoverFont;
                    }
                    if (_SubHeadingHoverFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingHoverFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingHoverForeColor;
                }
                else
                {
                    if (base.Image != _normalImage)
                    {
                        base.Image = _normalImage;
                    }
                    if (_currentIcon != _normalIcon)
                    {
                        _currentIcon = _normalIcon;
                    }
                    base.ForeColor = _normalForeColor;
                    if (_normalFont != null)
                    {
                        Font = _normalFont;
                    }
                    if (_SubHeadingNormalFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingNormalFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingNormalForeColor;
                }
                // Subscribers to MouseUp get a null argument when the release comes from the
                // keyboard or from losing focus.
                Refresh();
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// 257 is WM_KEYUP and 256 is WM_KEYDOWN. WParam carries the virtual-key code: 32 is Space,
        /// 13 Enter, 27 Escape and 9 Tab.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            if (msg.Msg == 257)
            {
                if (_isSpacePressed)
                {
                    if ((int)msg.WParam == 32)
                    {
                        // Release runs before click. OnMouseUp puts back the hover or normal look,
                        // and then CheckInGroup applies the down look. The other way round,
                        // OnMouseUp would find the tab already checked and leave _isDown set.
                        OnMouseUp(null);
                        PerformClick();
                        // Returning true consumes the key so no other handling runs for it.
                        return true;
                    }
                    else if ((int)msg.WParam == 27 || (int)msg.WParam == 9)
                    {
                        // Escape or Tab cancels a held Space. The press look is undone and no
                        // click happens.
                        _isSpacePressed = false;
                        OnMouseUp(null);
                    }
                }
                // Other key-ups are passed on to the base processing.
                return base.PreProcessMessage(ref msg);
            }
            if (msg.Msg == 256)
            {
                if ((int)msg.WParam == 32)
                {
                    _isSpacePressed = true;
                    // The press look shows while Space is held. Key repeat sends more key-downs,
                    // and each one calls OnMouseDown again.
                    OnMouseDown(null);
                    return true;
                }
                else if ((int)msg.WParam == 13)
                {
                    // Enter clicks at key-down, with no press look in between.
                    PerformClick();
                    return true;
                }
                // Other key-downs, including Tab and arrow keys, are passed on to the base.
                return base.PreProcessMessage(ref msg);
            }
            return base.PreProcessMessage(ref msg);
        }

        /// <summary>
        /// Losing focus with Space held would otherwise leave the press look in place with nothing
        /// to release it.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            if (!_isChecked)
            {
                _isSpacePressed = false;
                OnMouseUp(null);
            }
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Copies the image into a new Bitmap and clones region e from it. The intermediate bitmap
        /// is disposed by the using block, and the returned clone is separate and must be disposed
        /// by the caller. Region e has to lie inside the image, or Clone throws.
        /// </summary>
        private static Image removeBorder(Image d, Rectangle e)
        {
            using (Bitmap bitmap = new Bitmap(d))
            {
                return bitmap.Clone(e, bitmap.PixelFormat);
            }
        }

        /// <summary>
        /// Layers, bottom to top: the PictureBox's own drawing, an optional white clear, the
        /// border, the backdrop image, Text, the sub-heading and the icon. Each layer can cover the
        /// ones before it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.TextRenderingHint = (TextRenderingHint.ClearTypeGridFit);
            base.OnPaint(pe);
            if (_isChecked && _drawSinglePixelImage)
            {
                // Clearing the client area wipes what base.OnPaint just drew.
                pe.Graphics.Clear(Color.White);
            }
            if (_borderWidth > 0)
            {
                // A new Pen is made for each of the three edges. The right edge is offset by the
                // width, so a width of 2 on a 100-pixel tab draws it at x = 98.
                pe.Graphics.DrawLine(new Pen(_borderColor, _borderWidth), 0, 0, 0, Height);
                pe.Graphics.DrawLine(new Pen(_borderColor, _borderWidth), 0, 0, Width - _borderWidth, 0);
                pe.Graphics.DrawLine(new Pen(_borderColor, _borderWidth), Width - _borderWidth, 0, Width - _borderWidth, Height);
            }
            if (!_isChecked && base.Image != null)
            {
                // Three backdrop images are loaded with Image.FromFile from paths returned by
                // StringDecoder.Decode. This happens on every paint of an unchecked tab with an
                // image, and they are disposed at the end of this block.
                Image image = Image.FromFile(StringDecoder.Decode(unchecked(-(-2018462617)) ^ 2018468141));
                Image image2 = Image.FromFile(StringDecoder.Decode(-1237691497 - 507549959 ^ -1745252092));
                Image image3 = Image.FromFile(StringDecoder.Decode(-1364195357 ^ 464382666 ^ -1256341165));
                if (_drawSinglePixelImage)
                {
                    ImageAttributes imageAttributes = new ImageAttributes();
                    imageAttributes.SetWrapMode(WrapMode.Tile);
                    pe.Graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                }
                else
                {
                    ImageAttributes imageAttributes2 = new ImageAttributes();
                    imageAttributes2.SetWrapMode(WrapMode.Tile);
                    // A three-slice layout. With a 200-pixel tab and 90-pixel-wide images, the
                    // left slice is 90 / 3 = 30 wide, the middle span is 200 - 60 = 140, and the
                    // right slice is 30.
                    int num = image.Width / 3;
                    int num2 = Width - num * 2;
                    int num3 = image3.Width / 3;
                    // Each slice is cut starting at x = 10, with its width taken from the second
                    // or third image. The first image must be at least 10 + image2.Width / 3 wide
                    // and image2.Height tall for the cut to succeed.
                    Image image4 = removeBorder(image, new Rectangle(10, 0, image2.Width / 3, image2.Height));
                    Image image5 = removeBorder(image2, new Rectangle(10, 0, image2.Width / 3, image2.Height));
                    Image image6 = removeBorder(image3, new Rectangle(10, 0, image3.Width / 3, image3.Height));
                    pe.Graphics.DrawImage(image4, new Rectangle(0, 0, num, image.Height), 0, 0, num, image.Height, GraphicsUnit.Pixel);
                    // The source rectangle runs past the 30-pixel slice, from x = 30 to x = 170 in
                    // the example. The Tile wrap mode repeats the slice to fill the 140-pixel
                    // middle.
                    pe.Graphics.DrawImage(image5, new Rectangle(num, 0, num2, image2.Height), num, 0, num2, image2.Height, GraphicsUnit.Pixel, imageAttributes2);
                    // The right slice starts 2 pixels before the middle ends: 140 + 30 - 2 = 168
                    // in the example, so it reaches x = 198.
                    pe.Graphics.DrawImage(image6, new Rectangle(num2 + num - 2, 0, num3, image3.Height));
                    image4.Dispose();
                    image5.Dispose();
                    image6.Dispose();
                }
                image.Dispose();
                image2.Dispose();
                image3.Dispose();
            }
            if (_isChecked && !_drawSinglePixelImage && base.Image != null)
            {
                // The checked image is stretched over the whole client area whatever its own size.
                // For example, a 90×40 image fills a 200×50 tab.
                pe.Graphics.DrawImage(base.Image, new Rectangle(0, 0, Width, Height), 0, 0, base.Image.Width, base.Image.Height, GraphicsUnit.Pixel);
            }
            if (!string.IsNullOrEmpty(Text) && pe != null && base.Font != null)
            {
                SolidBrush brush = new SolidBrush(base.ForeColor);
                // Text is measured and drawn with base.Font and base.ForeColor, which hold the
                // current look's font and color.
                SizeF sizeF = pe.Graphics.MeasureString(Text, base.Font);
                PointF point = default(PointF);
                if (_useTextTop)
                {
                    point.Y = _textTop;
                }
                else if (_isChecked)
                {
                    // On a checked tab the integer half is taken before the float subtraction.
                    // With Height 50, IncreaseTop 4 and IncreaseBottom 6, (50 - 10) / 2 = 20, and
                    // text 15 pixels tall starts at y = 12.5.
                    point.Y = (Height - _increaseBottom - _increaseTop) / 2 - sizeF.Height / 2f;
                }
                else
                {
                    point.Y = Height / 2 - sizeF.Height / 2f;
                }
                if (_useTextLeft)
                {
                    point.X = _textLeft;
                }
                else
                {
                    point.X = Width / 2 - sizeF.Width / 2f;
                }
                pe.Graphics.DrawString(Text, base.Font, brush, point);
            }
            if (_subHeadingDisplay && !string.IsNullOrEmpty(_subHeading) && pe != null)
            {
                // With neither the current nor the normal sub-heading font set, MeasureString gets
                // a null font and fails. A sub-heading font must be given before SubHeadingDisplay
                // and SubHeading are both set.
                if (_currentSubHeadingFont == null)
                {
                    _currentSubHeadingFont = _SubHeadingNormalFont;
                }
                if (_currentSubHeadingForeColor == Color.Empty)
                {
                    _currentSubHeadingForeColor = _SubHeadingNormalForeColor;
                }
                SolidBrush brush2 = new SolidBrush(_currentSubHeadingForeColor);
                SizeF sizeF2 = pe.Graphics.MeasureString(_subHeading, _currentSubHeadingFont);
                PointF point2 = default(PointF);
                if (_SubHeadingUseTextTop)
                {
                    point2.Y = _SubHeadingTextTop;
                }
                else if (_isChecked)
                {
                    // Without overrides the sub-heading uses the same centring as Text, so the two
                    // are drawn on top of each other. The SubHeading offsets are what separate
                    // them.
                    point2.Y = (Height - _increaseBottom - _increaseTop) / 2 - sizeF2.Height / 2f;
                }
                else
                {
                    point2.Y = Height / 2 - sizeF2.Height / 2f;
                }
                if (_SubHeadingUseTextLeft)
                {
                    point2.X = _SubHeadingTextLeft;
                }
                else
                {
                    point2.X = Width / 2 - sizeF2.Width / 2f;
                }
                pe.Graphics.DrawString(_subHeading, _currentSubHeadingFont, brush2, point2);
            }
            if (pe != null && _currentIcon != null)
            {
                PointF point3 = default(PointF);
                if (_useIconTop)
                {
                    point3.Y = _iconTop;
                }
                else
                {
                    // Both halves use integer division. With Height 50 and a 16-pixel icon the top
                    // is 25 - 8 = 17, and with Height 51 it is still 17.
                    point3.Y = Height / 2 - _currentIcon.Height / 2;
                }
                if (UseIconLeft)
                {
                    point3.X = _iconLeft;
                }
                else
                {
                    point3.X = Width / 2 - _currentIcon.Width / 2;
                }
                // The icon is drawn at its own pixel size and is never scaled to the tab.
                pe.Graphics.DrawImage(_currentIcon, new RectangleF(point3.X, point3.Y, _currentIcon.Width, _currentIcon.Height));
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Refresh comes before the base call, so the new text is already painted when
            // TextChanged subscribers run.
            Refresh();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Layout of this control is suspended first. Without a Parent the method returns without
        /// checking the tab or changing its look.
        /// </summary>
        private void CheckInGroup()
        {
            SuspendLayout();
            if (Parent != null)
            {
                try
                {
                    _isUpdatingGroup = true;
                    // Each sibling unchecked here goes through its own Checked setter. That puts
                    // back its normal, hover or disabled look and shrinks it if it had grown.
                    foreach (Control control in Parent.Controls)
                    {
                        if (control is cResultTabButton)
                        {
                            cResultTabButton cResultTabButton = (cResultTabButton)control;
                            // Only this button itself is skipped. Buttons under other
                            // parents are not reached.
                            if (cResultTabButton.Checked && cResultTabButton.GroupName == GroupName && cResultTabButton != this)
                            {
                                cResultTabButton.Checked = false;
                            }
                        }
                    }
                    // The flag is set only after the siblings are cleared, so during the loop this
                    // tab still reads as unchecked.
                    _isChecked = true;
                    base.ForeColor = _downForeColor;
                    if (_downFont != null)
                    {
                        Font = _downFont;
                    }
                    if (_downImage != null)
                    {
                        base.Image = _downImage;
                    }
                    if (_downIcon != null)
                    {
                        _currentIcon = _downIcon;
                    }
                    if (_SubHeadingDownFont != null)
                    {
                        _currentSubHeadingFont = _SubHeadingDownFont;
                    }
                    _currentSubHeadingForeColor = _SubHeadingDownForeColor;
                    // The tab grows upward and downward around its normal height. With Top 100,
                    // NormalHeight 40, IncreaseTop 4 and IncreaseBottom 6, Top becomes 96 and
                    // Height 50.
                    if (!_isExpanded)
                    {
                        Top -= _increaseTop;
                        Height = _normalHeight + _increaseTop + _increaseBottom;
                        Refresh();
                        _isExpanded = true;
                    }
                }
                catch
                {
                }
                finally
                {
                    // The flag is reset even when the loop or the resizing throws, so later
                    // Checked = true calls reach CheckInGroup again.
                    _isUpdatingGroup = false;
                }
            }
        }

        /// <summary>
        /// The signature used by RightClick. Handlers receive whatever argument OnClick was given.
        /// </summary>
        public delegate void delRightClick(object sender, EventArgs e);
    }
}
