/*
 * A PictureBox-based button that draws its own caption and optional icon, and switches image, font
 * and fore color between normal, hover, pressed, selected and disabled looks. The mouse overrides
 * keep the isButtonHover, isButtonClicked, hasClicked and isRightClicked flags and apply the
 * matching look. A left click on an unselected button runs DoClick. Buttons under the same parent
 * whose GroupName values are equal act like radio buttons: DoClick resets every other one in the
 * group to its normal look and gives this one its selected look. Presses with any other mouse
 * button raise RightClick instead of Click.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;

#nullable enable
namespace System.Windows.Forms
{
	public class cNavigateButton : PictureBox, IButtonControl
	{
		private DialogResult dr;

		private Image normalImage;

		private Image selectedImage;

		private Image normalIconImage;

		private Image selectedIconImage;

		private Image iconImage;

		private string groupName;

		private bool selected;

		/// <summary>
		/// True only while DoClick runs, so if Selected is set to true on this button during that
		/// time, the flag is stored without starting DoClick again.
		/// </summary>
		private bool isChanging;

		private Color normalForeColor = Color.FromArgb(74, 86, 137);

		private Color selectedForeColor = Color.FromArgb(74, 86, 137);

		private Font normalFont;

		private Font selectedFont;

		private int iconLeft = 7;

		private int iconTop = 2;

		private int captionLeft;

		private bool useCaptionLeft;

		private bool useIcon;

		/// <summary>
		/// The hover and pressed flags decide which look OnMouseMove, OnMouseUp and the Enabled
		/// setter apply; a left press clears the hover flag and sets the pressed flag.
		/// </summary>
		private bool isButtonHover;

		private bool isButtonClicked;

		private Image hoverImage;

		private Image downImage;

		private Image disabledImage;

		private Color downForeColor = Color.White;

		private Color hoverForeColor = Color.White;

		private Font hoverFont;

		private Font downFont;

		private Color disabledForeColor = Color.Gray;

		/// <summary>
		/// Set by a left click that selects the button. While it is set, OnMouseMove no longer
		/// flags hover and OnMouseLeave keeps the current look; DoClick clears it when another
		/// button in the group is chosen.
		/// </summary>
		private bool hasClicked;

		/// <summary>
		/// Set in OnMouseDown for any button but the left and cleared in OnMouseUp, so it is still
		/// set while the Click for that press is handled.
		/// </summary>
		private bool isRightClicked;

		public delegate void delRightClick(object sender, EventArgs e);

		public event delRightClick RightClick;

		public cNavigateButton()
		{
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			base.SetStyle(ControlStyles.UserPaint, true);
			base.SetStyle(ControlStyles.DoubleBuffer, true);
			// SupportsTransparentBackColor must be on before BackColor is set to Transparent,
			// because Control rejects a transparent back color otherwise.
			base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			base.BackColor = Color.Transparent;
			base.DoubleBuffered = true;
		}

		[Category("Appearance")]
		public Image HoverImage
		{
			get
			{
				return hoverImage;
			}
			// Shows the new image at once only while the pointer is flagged as over the button;
			// otherwise it is used on the next hover.
			set
			{
				hoverImage = value;
				if (isButtonHover)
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
				return downImage;
			}
			set
			{
				downImage = value;
				if (isButtonClicked)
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
				return disabledImage;
			}
			set
			{
				disabledImage = value;
			}
		}

		/// <summary>
		/// Declares its own LostFocus event, which hides Control.LostFocus; OnLostFocus raises it
		/// after the base handling.
		/// </summary>
		[Browsable(true)]
		public event EventHandler LostFocus;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Appearance")]
		[Browsable(true)]
		public Color DownForeColor
		{
			get
			{
				return downForeColor;
			}
			set
			{
				downForeColor = value;
				Refresh();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Appearance")]
		[Browsable(true)]
		public Color HoverForeColor
		{
			get
			{
				return hoverForeColor;
			}
			set
			{
				hoverForeColor = value;
				Refresh();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Appearance")]
		[Browsable(true)]
		public Color DisabledForeColor
		{
			get
			{
				return disabledForeColor;
			}
			set
			{
				disabledForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Appearance")]
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			// Disabling swaps in disabledImage and clears hover and press state only when a
			// disabled image is set; otherwise the current look stays. Enabling restores one look
			// by priority: selected, then pressed, then hover (falling back to normalImage), then
			// normal.
			set
			{
				base.Enabled = value;
				if (!Enabled)
				{
					if (disabledImage != null)
					{
						base.Image = disabledImage;
						isButtonHover = false;
						isButtonClicked = false;
						hasClicked = false;
					}
				}
				else if (selected)
				{
					base.ForeColor = selectedForeColor;
					if (selectedFont != null)
					{
						base.Font = selectedFont;
					}
					if (selectedImage != null)
					{
						base.Image = selectedImage;
					}
				}
				else if (isButtonClicked)
				{
					base.ForeColor = downForeColor;
					if (downFont != null)
					{
						base.Font = downFont;
					}
					if (downImage != null && base.Image != downImage)
					{
						base.Image = downImage;
					}
				}
				else if (isButtonHover)
				{
					base.ForeColor = hoverForeColor;
					if (hoverFont != null)
					{
						base.Font = hoverFont;
					}
					if (hoverImage != null)
					{
						base.Image = hoverImage;
					}
					else
					{
						base.Image = normalImage;
					}
				}
				else
				{
					base.ForeColor = normalForeColor;
					if (normalFont != null)
					{
						// Goes through the Font override, which also stores the font back as
						// NormalFont.
						Font = normalFont;
					}
					if (normalImage != null)
					{
						base.Image = normalImage;
					}
				}
			}
		}

		[Category("Appearance")]
		public Image SelectedImage
		{
			get
			{
				return selectedImage;
			}
			set
			{
				selectedImage = value;
			}
		}

		[Category("Appearance")]
		public Image NormalImage
		{
			get
			{
				return normalImage;
			}
			set
			{
				normalImage = value;
			}
		}

		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public Image IconImage
		{
			get
			{
				return iconImage;
			}
			set
			{
				iconImage = value;
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Appearance")]
		public Image IconNormalImage
		{
			get
			{
				return normalIconImage;
			}
			// Also replaces the icon drawn now, so the new normal icon shows at once; the selected
			// icon appears only after DoClick.
			set
			{
				normalIconImage = value;
				iconImage = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Appearance")]
		[Browsable(true)]
		public Image IconSelectedImage
		{
			get
			{
				return selectedIconImage;
			}
			set
			{
				selectedIconImage = value;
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
				base.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[Category("Appearance")]
		public Color NormalForeColor
		{
			get
			{
				return normalForeColor;
			}
			set
			{
				// Only the normal color is pushed to ForeColor at once; the other fore color
				// setters just store the value and repaint.
				normalForeColor = value;
				base.ForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Appearance")]
		public Color SelectedForeColor
		{
			get
			{
				return selectedForeColor;
			}
			set
			{
				selectedForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			// Every assignment also becomes NormalFont, so the normal look, and the restores in
			// OnMouseLeave and OnMouseUp, use the last font assigned here.
			set
			{
				base.Font = value;
				NormalFont = base.Font;
				Refresh();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[Category("Appearance")]
		public Font NormalFont
		{
			get
			{
				return normalFont;
			}
			set
			{
				normalFont = value;
				Refresh();
			}
		}

		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public Font SelectedFont
		{
			get
			{
				return selectedFont;
			}
			set
			{
				selectedFont = value;
				Refresh();
			}
		}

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

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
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
				return groupName;
			}
			set
			{
				groupName = value;
			}
		}

		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public int CaptionLeft
		{
			get
			{
				return captionLeft;
			}
			set
			{
				captionLeft = value;
			}
		}

		[Category("Appearance")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int IconLeft
		{
			get
			{
				return iconLeft;
			}
			set
			{
				iconLeft = value;
			}
		}

		[Category("Appearance")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int IconTop
		{
			get
			{
				return iconTop;
			}
			set
			{
				iconTop = value;
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool UseCaptionLeft
		{
			get
			{
				return useCaptionLeft;
			}
			set
			{
				useCaptionLeft = value;
			}
		}

		[Category("Appearance")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Selected
		{
			get
			{
				return selected;
			}
			// Setting true selects this button through DoClick, which clears the rest of its
			// group. Setting false only clears the flag and leaves the current image, font and
			// color in place.
			set
			{
				selected = value;
				if (selected && !isChanging)
				{
					DoClick();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[Category("Appearance")]
		public bool UseIcon
		{
			get
			{
				return useIcon;
			}
			set
			{
				useIcon = value;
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
				return dr;
			}
			set
			{
				dr = value;
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			// Set before base.OnPaint so the caption drawn below is rendered with ClearType grid
			// fitting.
			pe.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			base.OnPaint(pe);
			if (string.IsNullOrEmpty(Text) || pe == null || base.Font == null)
			{
				return;
			}
			SolidBrush brush = new SolidBrush(base.ForeColor);
			SizeF sizeF = pe.Graphics.MeasureString(Text, base.Font);
			PointF point;
			// With UseCaptionLeft, x is CaptionLeft and the text is centred vertically in the
			// control; otherwise it is centred on the current image's size, or on the control when
			// there is no image. Example: a 100×30 image and a 40×12 caption give (50 − 20, 15 −
			// 6) = (30, 9). The halves of the integer sizes use integer division, so a height of
			// 25 yields 12.
			if (UseCaptionLeft)
			{
				point = new PointF(captionLeft, (float)(Height / 2) - sizeF.Height / 2f);
			}
			else if (base.Image != null)
			{
				point = new PointF((float)(base.Image.Width / 2) - sizeF.Width / 2f, (float)(base.Image.Height / 2) - sizeF.Height / 2f);
			}
			else
			{
				point = new PointF((float)(Width / 2) - sizeF.Width / 2f, (float)(Height / 2) - sizeF.Height / 2f);
			}
			pe.Graphics.DrawString(Text, base.Font, brush, point);
			// The icon is drawn after the caption at its own size, so where the two overlap the
			// icon covers the text.
			if (useIcon && iconImage != null)
			{
				pe.Graphics.DrawImage(iconImage, new RectangleF(iconLeft, iconTop, iconImage.Width, iconImage.Height));
			}
		}

		private void DoClick()
		{
			// Without a parent there are no siblings to search, and nothing changes, not even the
			// selected flag.
			if (base.Parent == null)
			{
				return;
			}
			try
			{
				isChanging = true;
				// Only direct children of the same parent are checked, and GroupName values are
				// compared with ==, so buttons whose GroupName is null all fall into one group.
				foreach (object control in base.Parent.Controls)
				{
					if (control is cNavigateButton)
					{
						cNavigateButton cNavigateButton = (cNavigateButton)control;
						// Every other button in the same group is cleared; this one is skipped
						// by reference.
						if (cNavigateButton.GroupName == GroupName && cNavigateButton != this)
						{
							cNavigateButton.iconImage = cNavigateButton.normalIconImage;
							cNavigateButton.Image = cNavigateButton.normalImage;
							// Reassigning the hover image puts it on screen if that sibling is
							// still flagged as hovered, replacing the normal image set just above.
							cNavigateButton.HoverImage = cNavigateButton.hoverImage;
							cNavigateButton.Font = cNavigateButton.normalFont;
							cNavigateButton.ForeColor = cNavigateButton.normalForeColor;
							cNavigateButton.hasClicked = false;
							// This never calls DoClick on the sibling, since that setter only does
							// so for true.
							cNavigateButton.Selected = false;
						}
					}
				}
				selected = true;
				iconImage = selectedIconImage;
				base.Image = selectedImage;
				base.Font = selectedFont;
				base.ForeColor = selectedForeColor;
				isChanging = false;
			}
			catch
			{
				// Any exception ends the selection part-way and is discarded; isChanging is still
				// reset, so later Selected = true calls run DoClick again.
				isChanging = false;
			}
		}

		public void NotifyDefault(bool value)
		{
		}

		public void PerformClick()
		{
			// Runs the same OnClick path as a mouse click, so it selects the button unless a
			// non-left press is still pending.
			OnClick(EventArgs.Empty);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.LostFocus?.Invoke(this, e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A selected button keeps its selected look and only drops the hover flag.
			if (!Selected)
			{
				if (!hasClicked)
				{
					isButtonHover = true;
				}
				// While the left button is still held, the pressed look stays as the pointer moves
				// within the button.
				if (isButtonClicked)
				{
					base.ForeColor = downForeColor;
					if (downFont != null)
					{
						base.Font = downFont;
					}
					if (downImage != null && base.Image != downImage)
					{
						base.Image = downImage;
					}
				}
				else
				{
					Cursor.Current = Cursors.Hand;
					base.ForeColor = hoverForeColor;
					if (hoverFont != null)
					{
						base.Font = hoverFont;
					}
					if (hoverImage != null)
					{
						base.Image = hoverImage;
					}
					else
					{
						base.Image = normalImage;
					}
				}
			}
			else
			{
				isButtonHover = false;
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			isButtonHover = false;
			// A clicked or selected button keeps its current look when the pointer leaves; any
			// other returns to the normal font, color and image.
			if (!hasClicked && !Selected)
			{
				Font = normalFont;
				base.ForeColor = normalForeColor;
				base.Image = normalImage;
			}
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// When e is null the press is treated as a left press.
			if (e != null && e.Button != MouseButtons.Left)
			{
				isRightClicked = true;
			}
			// A selected button ignores presses entirely, and its MouseDown event is not raised.
			if (!selected)
			{
				if (!isRightClicked)
				{
					base.ForeColor = downForeColor;
					if (downFont != null)
					{
						base.Font = downFont;
					}
					if (downImage != null)
					{
						base.Image = downImage;
					}
					Focus();
					isButtonHover = false;
					isButtonClicked = true;
					Refresh();
				}
				base.OnMouseDown(e);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// A left click on an unselected button sets hasClicked and selects it through DoClick
			// before Click is raised; an already selected button still raises Click. A non-left
			// click raises only RightClick.
			if (!isRightClicked)
			{
				if (!selected)
				{
					hasClicked = true;
					DoClick();
				}
				base.OnClick(e);
			}
			else if (this.RightClick != null)
			{
				this.RightClick(this, e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			isRightClicked = false;
			// After a left click has selected the button, selected is already true here, so this
			// block is skipped and MouseUp is not raised. It runs for presses that did not select,
			// such as a right press or a left press released outside the button.
			if (!selected)
			{
				isButtonClicked = false;
				if (isButtonHover)
				{
					base.ForeColor = hoverForeColor;
					if (hoverFont != null)
					{
						base.Font = hoverFont;
					}
					if (hoverImage != null)
					{
						base.Image = hoverImage;
					}
					else
					{
						base.Image = normalImage;
					}
				}
				else if (hasClicked)
				{
					if (selectedImage != null)
					{
						base.Image = selectedImage;
					}
					else
					{
						base.Image = normalImage;
					}
				}
				else
				{
					base.ForeColor = normalForeColor;
					if (normalFont != null)
					{
						Font = normalFont;
					}
					base.Image = normalImage;
				}
				base.OnMouseUp(e);
			}
		}
	}
}
