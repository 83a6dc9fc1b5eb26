/*
 * Implements a picture-box-based tab button that behaves like one option in a radio group.
 * Clicking it, or pressing Space or Enter, checks it and unchecks every other checked tab in the
 * same parent that has an equal GroupName. Each visual state (normal, down, hover, disabled) has
 * its own fore colour, font, image, icon, and subheading font and colour. The mouse, key and
 * Enabled handlers pick a state, and the Apply helpers copy that state's values into ForeColor,
 * Font, Image, currentIcon and the current subheading fields. OnPaint draws from those fields,
 * including a frame taken from horizontal sprite strips chosen by imageState. A checked tab is
 * raised by moving Top up and growing Height, and RestoreState undoes this when the tab is
 * unchecked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace System.Windows.Forms
{
	/// <summary>
	/// Implementing IButtonControl lets a form use it as its AcceptButton or CancelButton, in which
	/// case the form calls PerformClick. DialogResult is only stored here.
	/// </summary>
	public class cMultiResTabButton : PictureBox, IButtonControl
	{
		/// <summary>
		/// Window message codes that PreProcessMessage compares against msg.Msg.
		/// </summary>
		private const int WM_KEYDOWN = 0x100;
		private const int WM_KEYUP = 0x101;

		/// <summary>
		/// The values double as frame indices into the sprite strips drawn by OnPaint: frame n
		/// starts at n times the frame width. The order of these members must therefore match the
		/// order of the frames in the images.
		/// </summary>
		private enum TabImageState
		{
			Normal = 0,
			Down = 1,
			Hover = 2,
			Disabled = 3
		}

		/// <summary>
		/// Signature of RightClick, which OnClick raises instead of selecting the tab when the
		/// press began with a non-left mouse button.
		/// </summary>
		public delegate void delRightClick(object sender, EventArgs e);

		private DialogResult dialogResult;
		private Image hoverImage;
		private Image downImage;
		private Image normalImage;
		private Image disabledImage;
		/// <summary>
		/// Pointer and press flags that choose between the hover, down and normal looks. Both are
		/// cleared when the tab is disabled or unchecked.
		/// </summary>
		private bool isHovered;
		private bool isPressed;
		private bool isDefault;
		/// <summary>
		/// Set by a Space key-down. A later Space key-up clicks only while it is set, and an Escape
		/// or Tab key-up clears it and cancels the press.
		/// </summary>
		private bool spaceKeyDown;
		private string groupName;
		private bool isChecked;
		/// <summary>
		/// True while this tab's own SelectTab runs, so setting Checked to true on it during that
		/// time does not start SelectTab again.
		/// </summary>
		private bool isChecking;
		private Color normalForeColor;
		private Color downForeColor;
		private Color hoverForeColor;
		private Color disabledForeColor;
		private Font normalFont;
		private Font downFont;
		private Font hoverFont;
		private Font disabledFont;
		/// <summary>
		/// Height restored on each uncheck. The checked height is normalHeight plus increaseTop
		/// plus increaseBottom.
		/// </summary>
		private int normalHeight;
		private int downHeight;
		/// <summary>
		/// Set by a non-left mouse-down and cleared on every mouse-up. OnClick reads it to route
		/// the click to RightClick.
		/// </summary>
		private bool isRightClick;
		private float textTop;
		private bool useTextTop;
		private float textLeft;
		private bool useTextLeft;
		/// <summary>
		/// The icon OnPaint draws. State handlers copy one of the four icon fields into it.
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
		private int borderWidth;
		private Color borderColor;
		/// <summary>
		/// Pixels the checked tab grows upward (increaseTop) and downward (increaseBottom). See
		/// SelectTab and RestoreState.
		/// </summary>
		private int increaseTop;
		private int increaseBottom;
		/// <summary>
		/// Guards the raise and the lowering so each happens once, because both change Top relative
		/// to its current value.
		/// </summary>
		private bool isRaised;
		private bool subHeadingDisplay;
		private string subHeading = string.Empty;
		/// <summary>
		/// Subheading colour and font actually drawn. OnPaint falls back to the normal ones when
		/// these are empty or null.
		/// </summary>
		private Color currentSubHeadingForeColor;
		private Color subHeadingNormalForeColor;
		private Color subHeadingDownForeColor;
		private Color subHeadingHoverForeColor;
		private Color subHeadingDisabledForeColor;
		private Font currentSubHeadingFont;
		private Font subHeadingNormalFont;
		private Font subHeadingDownFont;
		private Font subHeadingHoverFont;
		private Font subHeadingDisabledFont;
		private float subHeadingTextLeft;
		private float subHeadingTextTop;
		private bool subHeadingUseTextTop;
		private bool subHeadingUseTextLeft;
		private Image leftImage;
		private Image middleImage;
		private Image rightImage;
		/// <summary>
		/// When true, each strip holds four frames (normal, down, hover, disabled). Otherwise it
		/// holds three, and a disabled tab draws the normal frame.
		/// </summary>
		private bool imageContainsDisableImage;
		private TabImageState imageState;
		/// <summary>
		/// When false, OnPaint stretches MiddleImage alone across the whole width, and the left and
		/// right strips are ignored.
		/// </summary>
		private bool threePartImage = true;

		public event delRightClick RightClick;

		/// <summary>
		/// Both heights are taken from the default Height at construction. Later Height changes do
		/// not update normalHeight, and RestoreState sets Height back to normalHeight on every
		/// uncheck.
		/// </summary>
		public cMultiResTabButton()
		{
			normalHeight = Height;
			downHeight = Height;
			// Double buffering keeps the layered drawing in OnPaint from flickering.
			DoubleBuffered = true;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// The sprite strips for the three-part look, with frames laid side by side. Unlike most
		/// setters here, these do not repaint.
		/// </summary>
		public Image LeftImage
		{
			get { return leftImage; }
			set { leftImage = value; }
		}

		public Image MiddleImage
		{
			get { return middleImage; }
			set { middleImage = value; }
		}

		public Image RightImage
		{
			get { return rightImage; }
			set { rightImage = value; }
		}

		public bool ImageContainsDisableImage
		{
			get { return imageContainsDisableImage; }
			set { imageContainsDisableImage = value; }
		}

		[Description("whether the button image is in three parts or not. if yes then specify all the three images in left,middle and right. else specify image in middle image")]
		public bool ThreePartImage
		{
			get { return threePartImage; }
			set { threePartImage = value; }
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int IncreaseTop
		{
			get { return increaseTop; }
			set
			{
				increaseTop = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int IncreaseBottom
		{
			get { return increaseBottom; }
			set
			{
				increaseBottom = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get { return borderColor; }
			set
			{
				borderColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int BorderWidth
		{
			get { return borderWidth; }
			set
			{
				borderWidth = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public float IconTop
		{
			get { return iconTop; }
			set
			{
				iconTop = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool UseIconTop
		{
			get { return useIconTop; }
			set
			{
				useIconTop = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public float IconLeft
		{
			get { return iconLeft; }
			set
			{
				iconLeft = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool UseIconLeft
		{
			get { return useIconLeft; }
			set
			{
				useIconLeft = value;
				Refresh();
			}
		}

		/// <summary>
		/// The new icon replaces currentIcon at once only if the tab is in the matching state;
		/// otherwise it appears at the next state change. The other icon setters and the four image
		/// setters follow the same rule.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image HoverIcon
		{
			get { return hoverIcon; }
			set
			{
				hoverIcon = value;
				if (isHovered)
				{
					currentIcon = value;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image DownIcon
		{
			get { return downIcon; }
			set
			{
				downIcon = value;
				if (isPressed)
				{
					currentIcon = value;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image NormalIcon
		{
			get { return normalIcon; }
			set
			{
				normalIcon = value;
				// The normal icon is current only when the tab is enabled and neither hovered nor
				// pressed.
				if (!isHovered && !isPressed && Enabled)
				{
					currentIcon = value;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image DisabledIcon
		{
			get { return disabledIcon; }
			set
			{
				disabledIcon = value;
				if (!Enabled)
				{
					currentIcon = value;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public float TextTop
		{
			get { return textTop; }
			set
			{
				textTop = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool UseTextTop
		{
			get { return useTextTop; }
			set
			{
				useTextTop = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public float TextLeft
		{
			get { return textLeft; }
			set
			{
				textLeft = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool UseTextLeft
		{
			get { return useTextLeft; }
			set
			{
				useTextLeft = value;
				Refresh();
			}
		}

		/// <summary>
		/// The state images are assigned to the PictureBox Image, which the base paint draws
		/// underneath the strips, text and icon.
		/// </summary>
		[Category("Appearance")]
		public Image HoverImage
		{
			get { return hoverImage; }
			set
			{
				hoverImage = value;
				if (isHovered)
				{
					Image = value;
				}
				Refresh();
			}
		}

		[Category("Appearance")]
		public Image DownImage
		{
			get { return downImage; }
			set
			{
				downImage = value;
				if (isPressed)
				{
					Image = value;
				}
				Refresh();
			}
		}

		[Category("Appearance")]
		public Image NormalImage
		{
			get { return normalImage; }
			set
			{
				normalImage = value;
				if (!isHovered && !isPressed && Enabled)
				{
					Image = value;
				}
				Refresh();
			}
		}

		[Category("Appearance")]
		public Image DisabledImage
		{
			get { return disabledImage; }
			set
			{
				disabledImage = value;
				if (!Enabled)
				{
					Image = value;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color NormalForeColor
		{
			// Unlike the other colour setters, this one also applies the colour at once, whatever
			// the current state.
			get { return normalForeColor; }
			set
			{
				normalForeColor = value;
				base.ForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color DownForeColor
		{
			get { return downForeColor; }
			set
			{
				downForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color HoverForeColor
		{
			get { return hoverForeColor; }
			set
			{
				hoverForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color DisabledForeColor
		{
			get { return disabledForeColor; }
			set
			{
				disabledForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override Font Font
		{
			// In the designer, a font chosen for the control also becomes NormalFont, which the
			// normal look reapplies. At run time Font changes with the state and NormalFont is
			// left unchanged.
			get { return base.Font; }
			set
			{
				base.Font = value;
				if (DesignMode)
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
			get { return normalFont; }
			set
			{
				normalFont = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font DownFont
		{
			get { return downFont; }
			set
			{
				downFont = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font HoverFont
		{
			get { return hoverFont; }
			set
			{
				hoverFont = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font DisabledFont
		{
			get { return disabledFont; }
			set
			{
				disabledFont = value;
				Refresh();
			}
		}

		/// <summary>
		/// Does not resize or repaint; the value takes effect at the next uncheck.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int NormalHeight
		{
			get { return normalHeight; }
			set { normalHeight = value; }
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int DownHeight
		{
			get { return downHeight; }
			set { downHeight = value; }
		}

		/// <summary>
		/// Declared with new, so the state update runs only when Enabled is set through a
		/// cMultiResTabButton reference. Setting it through a Control reference changes only the
		/// base flag.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				// Disabling drops hover and press and shows the disabled image if there is one.
				// ApplyReleasedLook then takes its disabled branch.
				if (!Enabled)
				{
					isPressed = false;
					isHovered = false;
					if (disabledImage != null)
					{
						base.Image = disabledImage;
					}
					ApplyReleasedLook();
					return;
				}
				// Enabling picks the look from the pointer flags. When neither flag is set, the
				// normal look is applied inline.
				if (isPressed)
				{
					ApplyDownLook();
					return;
				}
				if (isHovered)
				{
					ApplyHoverLook();
					return;
				}
				base.ForeColor = normalForeColor;
				if (normalFont != null)
				{
					Font = normalFont;
				}
				if (normalImage != null)
				{
					Image = normalImage;
				}
				imageState = TabImageState.Normal;
				if (normalIcon != null)
				{
					currentIcon = normalIcon;
				}
				ApplySubHeading(subHeadingNormalFont, subHeadingNormalForeColor);
			}
		}

		/// <summary>
		/// Hidden from the designer so that only the state image properties drive it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Image Image
		{
			get { return base.Image; }
			set { base.Image = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { base.BackgroundImageLayout = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool WaitOnLoad
		{
			get { return base.WaitOnLoad; }
			set { base.WaitOnLoad = value; }
		}

		[Browsable(true)]
		[Category("Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string GroupName
		{
			get { return groupName; }
			set { groupName = value; }
		}

		/// <summary>
		/// isChecked is stored before SelectTab runs. With no Parent, the property therefore reads
		/// true even though no down look or raise is applied.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Checked
		{
			get { return isChecked; }
			set
			{
				isChecked = value;
				if (isChecked)
				{
					if (!isChecking)
					{
						SelectTab();
					}
				}
				else
				{
					// Unchecking clears hover and press so that RestoreState picks the normal or
					// disabled look, then lowers the tab.
					isPressed = false;
					isHovered = false;
					RestoreState();
					Refresh();
				}
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool SubHeadingDisplay
		{
			get { return subHeadingDisplay; }
			set
			{
				subHeadingDisplay = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string SubHeading
		{
			get { return subHeading; }
			set
			{
				subHeading = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font SubHeadingNormalFont
		{
			get { return subHeadingNormalFont; }
			set
			{
				subHeadingNormalFont = value;
				// In the designer the current font is updated so the preview shows it. At run time
				// it is picked up by the next normal look or by the OnPaint fallback.
				if (DesignMode)
				{
					currentSubHeadingFont = subHeadingNormalFont;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font SubHeadingHoverFont
		{
			get { return subHeadingHoverFont; }
			set
			{
				subHeadingHoverFont = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font SubHeadingDisabledFont
		{
			get { return subHeadingDisabledFont; }
			set
			{
				subHeadingDisabledFont = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font SubHeadingDownFont
		{
			get { return subHeadingDownFont; }
			set
			{
				subHeadingDownFont = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color SubHeadingNormalForeColor
		{
			get { return subHeadingNormalForeColor; }
			set
			{
				subHeadingNormalForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color SubHeadingDownForeColor
		{
			get { return subHeadingDownForeColor; }
			set
			{
				subHeadingDownForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color SubHeadingHoverForeColor
		{
			get { return subHeadingHoverForeColor; }
			set
			{
				subHeadingHoverForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color SubHeadingDisabledForeColor
		{
			get { return subHeadingDisabledForeColor; }
			set
			{
				subHeadingDisabledForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool SubHeadingUseTextLeft
		{
			get { return subHeadingUseTextLeft; }
			set
			{
				subHeadingUseTextLeft = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public float SubHeadingTextLeft
		{
			get { return subHeadingTextLeft; }
			set
			{
				subHeadingTextLeft = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool SubHeadingUseTextTop
		{
			get { return subHeadingUseTextTop; }
			set
			{
				subHeadingUseTextTop = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public float SubHeadingTextTop
		{
			get { return subHeadingTextTop; }
			set
			{
				subHeadingTextTop = value;
				Refresh();
			}
		}

		public new PictureBoxSizeMode SizeMode
		{
			get { return base.SizeMode; }
			set { base.SizeMode = value; }
		}

		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}

		public DialogResult DialogResult
		{
			get { return dialogResult; }
			set { dialogResult = value; }
		}

		public void NotifyDefault(bool value)
		{
			isDefault = value;
		}

		/// <summary>
		/// This goes through OnClick, so a programmatic click selects the tab like a left click and
		/// raises Click.
		/// </summary>
		public void PerformClick()
		{
			OnClick(EventArgs.Empty);
		}

		/// <summary>
		/// An empty colour means the state has none of its own, so the normal colour is used. For
		/// example, with DownForeColor unset, a pressed tab keeps NormalForeColor.
		/// </summary>
		private void ApplyForeColor(Color color)
		{
			base.ForeColor = !color.IsEmpty ? color : normalForeColor;
		}

		/// <summary>
		/// A null state font falls back to normalFont. If that is also null, null is what gets
		/// assigned to Font.
		/// </summary>
		private void ApplyFont(Font font)
		{
			Font = font ?? normalFont;
		}

		/// <summary>
		/// A null font keeps whatever subheading font was current. The colour is always replaced,
		/// even by Color.Empty, which OnPaint then swaps for the normal colour.
		/// </summary>
		private void ApplySubHeading(Font font, Color color)
		{
			if (font != null)
			{
				currentSubHeadingFont = font;
			}
			currentSubHeadingForeColor = color;
		}

		/// <summary>
		/// The look for a pressed or checked tab. A missing down image or icon leaves the previous
		/// one in place, whereas ApplyHoverLook falls back to the normal ones.
		/// </summary>
		private void ApplyDownLook()
		{
			ApplyForeColor(downForeColor);
			ApplyFont(downFont);
			if (downImage != null && Image != downImage)
			{
				Image = downImage;
			}
			imageState = TabImageState.Down;
			if (downIcon != null)
			{
				currentIcon = downIcon;
			}
			ApplySubHeading(subHeadingDownFont, subHeadingDownForeColor);
		}

		private void ApplyHoverLook()
		{
			ApplyForeColor(hoverForeColor);
			ApplyFont(hoverFont);
			// Hover art falls back to the normal art, so a tab with only normal images still gets
			// its image reset on hover.
			Image = hoverImage ?? normalImage;
			imageState = TabImageState.Hover;
			currentIcon = hoverIcon ?? normalIcon;
			ApplySubHeading(subHeadingHoverFont, subHeadingHoverForeColor);
		}

		/// <summary>
		/// Chooses the look after a press ends, based on Enabled and isHovered. The disabled branch
		/// leaves Image alone, so callers put disabledImage in place first. The normal branch
		/// assigns Image and currentIcon even when the normal ones are null.
		/// </summary>
		private void ApplyReleasedLook()
		{
			if (!Enabled)
			{
				imageState = TabImageState.Disabled;
				if (disabledIcon != null)
				{
					currentIcon = disabledIcon;
				}
				ApplyForeColor(disabledForeColor);
				ApplyFont(disabledFont);
				ApplySubHeading(subHeadingDisabledFont, subHeadingDisabledForeColor);
			}
			else if (isHovered)
			{
				if (hoverImage != null && Image != hoverImage)
				{
					Image = hoverImage;
				}
				imageState = TabImageState.Hover;
				if (hoverIcon != null)
				{
					currentIcon = hoverIcon;
				}
				ApplyForeColor(hoverForeColor);
				ApplyFont(hoverFont);
				ApplySubHeading(subHeadingHoverFont, subHeadingHoverForeColor);
			}
			else
			{
				if (Image != normalImage)
				{
					Image = normalImage;
				}
				imageState = TabImageState.Normal;
				currentIcon = normalIcon;
				base.ForeColor = normalForeColor;
				if (normalFont != null)
				{
					Font = normalFont;
				}
				ApplySubHeading(subHeadingNormalFont, subHeadingNormalForeColor);
			}
		}

		/// <summary>
		/// Returns the tab to the unchecked look and size. Any exception is swallowed and the
		/// method returns false; if it is thrown before the last steps, isRaised stays set.
		/// </summary>
		private bool RestoreState()
		{
			bool restored = false;
			try
			{
				// The image of a disabled tab is set here because the disabled branch of
				// ApplyReleasedLook does not touch Image. It uses disabledImage if set; otherwise
				// a down image is swapped for the normal one.
				if (!Enabled)
				{
					if (disabledImage != null)
					{
						if (Image != disabledImage)
						{
							Image = disabledImage;
						}
					}
					else if (Image == downImage)
					{
						Image = normalImage;
					}
				}
				ApplyReleasedLook();
				// Example: a tab raised to Top 96, Height 36, with normalHeight 30 and increaseTop
				// 4, returns to Top 100, Height 30.
				Height = normalHeight;
				if (isRaised)
				{
					Top += increaseTop;
				}
				isRaised = false;
				restored = true;
			}
			catch (Exception)
			{
			}
			return restored;
		}

		/// <summary>
		/// A left click on an unchecked tab selects it before Click is raised; on a checked tab it
		/// only raises Click. A click whose press began with another button raises only RightClick,
		/// and Click is not raised.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (!isRightClick)
			{
				if (!isChecked)
				{
					SelectTab();
				}
				base.OnClick(e);
				return;
			}
			if (RightClick != null)
			{
				RightClick(this, e);
			}
		}

		/// <summary>
		/// A checked tab keeps the down look whatever the pointer does. On an unchecked tab the
		/// look is reapplied on every move, with the down look while a press is held.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!isChecked)
			{
				isHovered = true;
				if (isPressed)
				{
					ApplyDownLook();
				}
				else
				{
					ApplyHoverLook();
				}
			}
			else
			{
				ApplyDownLook();
			}
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Leaving clears hover on an unchecked tab and applies the normal look directly, while a
		/// checked tab reapplies the down look.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (!isChecked)
			{
				isHovered = false;
				Font = normalFont;
				ForeColor = normalForeColor;
				Image = normalImage;
				imageState = TabImageState.Normal;
				currentIcon = normalIcon;
				ApplySubHeading(subHeadingNormalFont, subHeadingNormalForeColor);
			}
			else
			{
				ApplyDownLook();
			}
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// A null e marks a press simulated by the Space key. It is treated as a left press and the
		/// base handler is skipped, so no MouseDown event is raised. A non-left button only sets
		/// isRightClick and changes no look.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e != null && e.Button != MouseButtons.Left)
			{
				isRightClick = true;
			}
			if (!isChecked)
			{
				if (!isRightClick)
				{
					ApplyForeColor(downForeColor);
					ApplyFont(downFont);
					if (downImage != null)
					{
						Image = downImage;
					}
					imageState = TabImageState.Down;
					if (downIcon != null)
					{
						currentIcon = downIcon;
					}
					ApplySubHeading(subHeadingDownFont, subHeadingDownForeColor);
					// Taking focus lets PreProcessMessage receive the key messages and lets
					// OnLostFocus cancel a press.
					Focus();
					isPressed = true;
					Refresh();
				}
				if (e != null)
				{
					base.OnMouseDown(e);
				}
			}
		}

		/// <summary>
		/// isRightClick is cleared for every button and also on checked tabs. A null e again comes
		/// from the keyboard paths and skips the base MouseUp event.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			isRightClick = false;
			if (!isChecked)
			{
				isPressed = false;
				if (!Enabled && disabledImage != null && Image != disabledImage)
				{
					Image = disabledImage;
				}
				ApplyReleasedLook();
				Refresh();
				if (e != null)
				{
					base.OnMouseUp(e);
				}
			}
		}

		/// <summary>
		/// Only the Space and Enter messages handled here return true; other keys, including Tab
		/// and arrow keys, go to the base processing. Space presses on key-down and clicks on
		/// key-up; Enter clicks on key-down.
		/// </summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			if (msg.Msg == WM_KEYUP)
			{
				if (spaceKeyDown)
				{
					// WParam carries the virtual-key code, which the Keys values match for these
					// keys.
					int key = (int)msg.WParam;
					if (key == (int)Keys.Space)
					{
						// The release runs before the click, so the tab leaves the pressed look
						// before SelectTab applies the down look.
						OnMouseUp(null);
						PerformClick();
						return true;
					}
					else if (key == (int)Keys.Escape || key == (int)Keys.Tab)
					{
						// Escape or Tab released while Space is held cancels the press without a
						// click, and the key-up still goes on to base processing.
						spaceKeyDown = false;
						OnMouseUp(null);
					}
				}
				return base.PreProcessMessage(ref msg);
			}
			if (msg.Msg == WM_KEYDOWN)
			{
				int key = (int)msg.WParam;
				// Space only presses here, and the click waits for its key-up. Enter clicks at
				// once, with no pressed look in between.
				if (key == (int)Keys.Space)
				{
					spaceKeyDown = true;
					OnMouseDown(null);
					return true;
				}
				else if (key == (int)Keys.Enter)
				{
					PerformClick();
					return true;
				}
			}
			return base.PreProcessMessage(ref msg);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			// Losing focus during a keyboard press on an unchecked tab cancels it without a click.
			if (!isChecked)
			{
				spaceKeyDown = false;
				OnMouseUp(null);
			}
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Copies the frame rectangle into a new image that the caller owns and must dispose. The
		/// temporary full-size copy is disposed here.
		/// </summary>
		private static Image CropImage(Image source, Rectangle area)
		{
			using (Bitmap bitmap = new Bitmap(source))
			{
				return bitmap.Clone(area, bitmap.PixelFormat);
			}
		}

		/// <summary>
		/// The draw order sets the layering: base image, border, sprite strip, text, subheading,
		/// then icon, each drawn over the ones before it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			pe.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			base.OnPaint(pe);

			// Draws the left, top and right edges only. The right edge is inset by borderWidth;
			// for example, Width 100 and borderWidth 2 put it at x 98.
			if (borderWidth > 0)
			{
				using (Pen pen = new Pen(borderColor, borderWidth))
				{
					pe.Graphics.DrawLine(pen, 0, 0, 0, Height);
					pe.Graphics.DrawLine(pen, 0, 0, Width - borderWidth, 0);
					pe.Graphics.DrawLine(pen, Width - borderWidth, 0, Width - borderWidth, Height);
				}
			}

			if (threePartImage)
			{
				// All three strips are required. If any one is missing, nothing is drawn from
				// them, and MiddleImage alone is not used as a fallback.
				if (leftImage != null && middleImage != null && rightImage != null)
				{
					ImageAttributes attributes = new ImageAttributes();
					attributes.SetWrapMode(WrapMode.Tile);
					// Example: a 120-pixel-wide left strip with four frames gives leftWidth 30,
					// and the hover frame (2) starts at leftX 60. With Width 200 and left and
					// right widths of 30, the middle fills a stretchWidth of 140.
					int frameCount = imageContainsDisableImage ? 4 : 3;
					int leftWidth = leftImage.Width / frameCount;
					int rightWidth = rightImage.Width / frameCount;
					int middleWidth = middleImage.Width / frameCount;
					int stretchWidth = Width - (leftWidth + rightWidth);
					int frame = (int)imageState;
					// Strips without a disabled frame show the normal frame for a disabled tab.
					if (imageState == TabImageState.Disabled && !imageContainsDisableImage)
					{
						frame = 0;
					}
					int leftX = frame * leftWidth;
					int middleX = frame * middleWidth;
					int rightX = frame * rightWidth;
					// Only the middle part is cropped and scaled to stretchWidth. The left and
					// right parts are drawn unscaled at their frame width, directly from their
					// strips at the frame offset.
					Image middlePart = CropImage(middleImage, new Rectangle(middleX, 0, middleWidth, middleImage.Height));
					pe.Graphics.DrawImage(leftImage, new Rectangle(0, 0, leftWidth, leftImage.Height), leftX, 0, leftWidth, leftImage.Height, GraphicsUnit.Pixel);
					// The part is already cropped to the frame, so its source starts at 0.
					pe.Graphics.DrawImage(middlePart, new Rectangle(leftWidth, 0, stretchWidth, middleImage.Height), 0, 0, middleWidth, middleImage.Height, GraphicsUnit.Pixel, attributes);
					pe.Graphics.DrawImage(rightImage, new Rectangle(leftWidth + stretchWidth, 0, rightWidth, rightImage.Height), rightX, 0, rightWidth, rightImage.Height, GraphicsUnit.Pixel);
					middlePart.Dispose();
					attributes.Dispose();
				}
			}
			else if (middleImage != null)
			{
				ImageAttributes attributes = new ImageAttributes();
				attributes.SetWrapMode(WrapMode.Tile);
				int frameCount = imageContainsDisableImage ? 4 : 3;
				// The single frame is scaled across the full control width, at the image's own
				// height.
				int targetWidth = Width;
				int frameWidth = middleImage.Width / frameCount;
				int frame = (int)imageState;
				if (imageState == TabImageState.Disabled && !imageContainsDisableImage)
				{
					frame = 0;
				}
				int frameX = frame * frameWidth;
				Image framePart = CropImage(middleImage, new Rectangle(frameX, 0, frameWidth, middleImage.Height));
				pe.Graphics.DrawImage(framePart, new Rectangle(0, 0, targetWidth, middleImage.Height), 0, 0, frameWidth, middleImage.Height, GraphicsUnit.Pixel, attributes);
				framePart.Dispose();
				attributes.Dispose();
			}

			// The text is drawn with base.Font and base.ForeColor, which the Apply helpers set for
			// each state.
			if (!string.IsNullOrEmpty(Text) && pe != null && base.Font != null)
			{
				using (SolidBrush brush = new SolidBrush(base.ForeColor))
				{
					SizeF size = pe.Graphics.MeasureString(base.Text, base.Font);
					PointF position = default(PointF);
					if (useTextTop)
					{
						position.Y = textTop;
					}
					else if (isChecked)
					{
						// The raised margins are removed before halving. For example, Height 36,
						// increaseTop 4 and increaseBottom 2 give (36 - 2 - 4) / 2 = 15, so a
						// 16-pixel-high string starts at y 7.
						position.Y = (Height - increaseBottom - increaseTop) / 2 - size.Height / 2f;
					}
					else
					{
						// Height / 2 is integer division, so an odd height rounds the midpoint
						// down: Height 35 gives 17.
						position.Y = Height / 2 - size.Height / 2f;
					}
					if (useTextLeft)
					{
						position.X = textLeft;
					}
					else
					{
						position.X = Width / 2 - size.Width / 2f;
					}
					pe.Graphics.DrawString(base.Text, base.Font, brush, position);
				}
			}

			if (subHeadingDisplay && !string.IsNullOrEmpty(subHeading) && pe != null)
			{
				// If no state has set a subheading font or colour yet, the normal ones are used
				// and stored. If that font is null too, the control font is used for drawing.
				if (currentSubHeadingFont == null)
				{
					currentSubHeadingFont = subHeadingNormalFont;
				}
				if (currentSubHeadingForeColor == Color.Empty)
				{
					currentSubHeadingForeColor = subHeadingNormalForeColor;
				}
				Font subHeadingFont = currentSubHeadingFont ?? base.Font;
				using (SolidBrush brush = new SolidBrush(currentSubHeadingForeColor))
				{
					SizeF size = pe.Graphics.MeasureString(subHeading, subHeadingFont);
					PointF position = default(PointF);
					// The subheading is placed by the same rules as the main text, so with both
					// centred automatically they overlap. The SubHeadingUseText offsets are what
					// separate them.
					if (subHeadingUseTextTop)
					{
						position.Y = subHeadingTextTop;
					}
					else if (isChecked)
					{
						position.Y = (Height - increaseBottom - increaseTop) / 2 - size.Height / 2f;
					}
					else
					{
						position.Y = Height / 2 - size.Height / 2f;
					}
					if (subHeadingUseTextLeft)
					{
						position.X = subHeadingTextLeft;
					}
					else
					{
						position.X = Width / 2 - size.Width / 2f;
					}
					pe.Graphics.DrawString(subHeading, subHeadingFont, brush, position);
				}
			}

			if (pe != null && currentIcon != null)
			{
				PointF position = default(PointF);
				if (useIconTop)
				{
					position.Y = iconTop;
				}
				else
				{
					// This is integer arithmetic throughout: Height 36 and an icon 15 high give 18
					// - 7 = 11. The icon is drawn at its own size, unscaled.
					position.Y = Height / 2 - currentIcon.Height / 2;
				}
				if (useIconLeft)
				{
					position.X = iconLeft;
				}
				else
				{
					position.X = Width / 2 - currentIcon.Width / 2;
				}
				pe.Graphics.DrawImage(currentIcon, new RectangleF(position.X, position.Y, currentIcon.Width, currentIcon.Height));
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// Repaints at once so that the text drawn by OnPaint follows the change.
			Refresh();
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Makes this tab the checked one: unchecks every other checked sibling in the same parent
		/// with an equal GroupName (other than this tab), then applies the down look and raises
		/// the tab once. With no Parent nothing happens, not even isChecked being set, so a tab
		/// checked before it is added to a form stays visually unchecked.
		/// </summary>
		private void SelectTab()
		{
			SuspendLayout();
			if (Parent != null)
			{
				try
				{
					isChecking = true;
					foreach (object control in Parent.Controls)
					{
						cMultiResTabButton other = control as cMultiResTabButton;
						// Sibling tabs are matched by identity, so only this tab itself is
						// skipped. A null GroupName equals another null GroupName, so ungrouped
						// tabs in one parent form a single group.
						if (other != null && other.Checked && other.GroupName == GroupName && other != this)
						{
							// Setting Checked to false runs the sibling's uncheck path, which
							// restores its look and lowers it.
							other.Checked = false;
						}
					}
					isChecked = true;
					ApplyForeColor(downForeColor);
					ApplyFont(downFont);
					if (downImage != null)
					{
						Image = downImage;
					}
					imageState = TabImageState.Down;
					if (downIcon != null)
					{
						currentIcon = downIcon;
					}
					ApplySubHeading(subHeadingDownFont, subHeadingDownForeColor);
					if (!isRaised)
					{
						// Raise example: Top 100, normalHeight 30, increaseTop 4 and
						// increaseBottom 2 give Top 96 and Height 36, so the bottom edge moves
						// from 130 to 132.
						Top -= increaseTop;
						Height = normalHeight + increaseTop + increaseBottom;
						Refresh();
						isRaised = true;
					}
					isChecking = false;
				}
				catch
				{
					// An exception only clears isChecking. Siblings already unchecked stay
					// unchecked, and this tab may be left partly styled.
					isChecking = false;
				}
			}
		}
	}
}
