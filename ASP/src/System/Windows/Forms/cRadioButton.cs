/*
 * Image-based radio button built on PictureBox. It swaps the shown Image, ForeColor and Font
 * between normal, hover, down and disabled sets as the mouse, keyboard, focus and Enabled change,
 * and draws Text centered over the image. Checking a button runs SelectInGroup, whether by click,
 * by Checked = true or by being placed in a parent while checked. SelectInGroup unchecks every
 * sibling cRadioButton in the same Parent.Controls that has an equal GroupName, then gives this
 * button the down look and DownHeight. A checked button keeps the down look, and PreProcessMessage
 * turns Space and Enter into press, release and click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

namespace System.Windows.Forms
{
	
	public class cRadioButton : PictureBox, IButtonControl
	{
		/// <summary>
		/// Signature of RightClick, which OnClick raises instead of Click when the press came from
		/// a mouse button other than left.
		/// </summary>
		public delegate void delRightClick(object sender, EventArgs e);

		private DialogResult dialogResult;

		private Image hoverImage;

		private Image downImage;

		private Image normalImage;

		private Image disabledImage;

		private bool isHovering;

		private bool isDown;

		private bool isDefault;

		private bool isSpaceDown;

		private string groupName;

		private bool isChecked;

		/// <summary>
		/// Set while SelectInGroup runs; while it is set, Checked = true only stores the flag and
		/// starts no second group pass.
		/// </summary>
		private bool isUpdatingGroup;

		private Color normalForeColor;

		private Color downForeColor;

		private Color hoverForeColor;

		private Color disabledForeColor;

		private Font normalFont;

		private Font downFont;

		private Font hoverFont;

		private Font disabledFont;

		/// <summary>
		/// Both heights are read only by SelectInGroup: unchecked siblings get this button's
		/// normalHeight, and this button gets downHeight.
		/// </summary>
		private int normalHeight;

		private int downHeight;

		/// <summary>
		/// Set by a mouse-down with any button other than left and cleared by every mouse-up;
		/// OnClick reads it to choose between Click and RightClick.
		/// </summary>
		private bool isRightClick;

		public event delRightClick RightClick;

		[Category("Appearance")]
		public Image HoverImage
		{
			get
			{
				return hoverImage;
			}
			set
			{
				hoverImage = value;
				// The new image is shown at once only while hovering; otherwise it waits for the
				// next hover.
				if (isHovering)
				{
					base.Image = value;
				}
				Refresh();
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
				if (isDown)
				{
					base.Image = value;
				}
				Refresh();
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
				// Shown at once only in the resting state: enabled, not hovered and not pressed.
				if (!isHovering && !isDown && Enabled)
				{
					base.Image = value;
				}
				Refresh();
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
				if (!Enabled)
				{
					base.Image = value;
				}
				Refresh();
			}
		}

		/// <summary>
		/// PictureBox hides Text from the designer; these attributes expose and serialize it again,
		/// and OnPaint draws it.
		/// </summary>
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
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

		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public Color NormalForeColor
		{
			get
			{
				return normalForeColor;
			}
			set
			{
				normalForeColor = value;
				// Unlike the other three colors, the normal color is applied at once, whatever
				// state the button is in.
				base.ForeColor = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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

		[Category("Appearance")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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
				base.Font = value;
				// Any assignment to Font, other than the down, hover and disabled fonts applied on
				// state changes, also replaces NormalFont.
				if (value != downFont && value != hoverFont && value != disabledFont)
				{
					NormalFont = Font;
				}
				Refresh();
			}
		}

		[Category("Appearance")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font DownFont
		{
			get
			{
				return downFont;
			}
			set
			{
				downFont = value;
				Refresh();
			}
		}

		[Category("Appearance")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font HoverFont
		{
			get
			{
				return hoverFont;
			}
			set
			{
				hoverFont = value;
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
				return disabledFont;
			}
			set
			{
				disabledFont = value;
				Refresh();
			}
		}

		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int NormalHeight
		{
			get
			{
				return normalHeight;
			}
			set
			{
				normalHeight = value;
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Appearance")]
		public int DownHeight
		{
			get
			{
				return downHeight;
			}
			set
			{
				downHeight = value;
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
			set
			{
				base.Enabled = value;
				if (!Enabled)
				{
					isDown = false;
					isHovering = false;
					base.ForeColor = disabledForeColor;
					if (disabledFont != null)
					{
						Font = disabledFont;
					}
					if (disabledImage != null)
					{
						base.Image = disabledImage;
					}
				}
				else if (isDown)
				{
					base.ForeColor = downForeColor;
					if (downFont != null)
					{
						Font = downFont;
					}
					if (downImage != null && base.Image != downImage)
					{
						base.Image = downImage;
					}
				}
				else if (isHovering)
				{
					base.ForeColor = hoverForeColor;
					if (hoverFont != null)
					{
						Font = hoverFont;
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
						Font = normalFont;
					}
					if (normalImage != null)
					{
						base.Image = normalImage;
					}
				}
			}
		}

		/// <summary>
		/// The base image properties are hidden from the designer and not serialized; the shown
		/// image comes from the four state images.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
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
		[Category("Design")]
		[Browsable(true)]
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
		public bool Checked
		{
			get
			{
				return isChecked;
			}
			set
			{
				isChecked = value;
				// Unchecking only clears the pressed flag and keeps the current look;
				// SelectInGroup resets the look of siblings it unchecks.
				if (isChecked)
				{
					if (!isUpdatingGroup)
					{
						SelectInGroup();
					}
				}
				else
				{
					isDown = false;
				}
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
				return dialogResult;
			}
			set
			{
				dialogResult = value;
			}
		}

		public cRadioButton()
		{
			// Both heights capture the height at construction, before any designer sizing, and
			// SelectInGroup assigns them to Height, so a button sized otherwise is resized on
			// selection unless they are set.
			normalHeight = base.Height;
			downHeight = base.Height;
			base.DoubleBuffered = true;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public void NotifyDefault(bool value)
		{
			isDefault = value;
		}

		public void PerformClick()
		{
			// Goes through OnClick, so keyboard clicks check the button before raising Click.
			OnClick(EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			if (!isRightClick)
			{
				// A left click on an unchecked button checks it and updates its group before Click
				// is raised; a click on a checked button only raises Click.
				if (!isChecked)
				{
					SelectInGroup();
				}
				base.OnClick(e);
			}
			else if (RightClick != null)
			{
				RightClick(this, e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Checked buttons keep the down look and never set isHovering. For unchecked ones, a
			// held left press keeps the down look; otherwise the hover look is shown, falling back
			// to the normal image.
			if (!isChecked)
			{
				isHovering = true;
				if (isDown)
				{
					base.ForeColor = downForeColor;
					if (downFont != null)
					{
						Font = downFont;
					}
					if (downImage != null && base.Image != downImage)
					{
						base.Image = downImage;
					}
				}
				else
				{
					base.ForeColor = hoverForeColor;
					if (hoverFont != null)
					{
						Font = hoverFont;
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
				base.ForeColor = downForeColor;
				if (downFont != null)
				{
					Font = downFont;
				}
				if (downImage != null && base.Image != downImage)
				{
					base.Image = downImage;
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Leaving an unchecked button restores the normal font, color and image outright; a
			// checked one re-applies the down look.
			if (!isChecked)
			{
				isHovering = false;
				Font = normalFont;
				base.ForeColor = normalForeColor;
				base.Image = normalImage;
			}
			else
			{
				base.ForeColor = downForeColor;
				if (downFont != null)
				{
					Font = downFont;
				}
				if (downImage != null && base.Image != downImage)
				{
					base.Image = downImage;
				}
			}
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// e is null when PreProcessMessage calls this for a Space press, so that path is not
			// treated as a right press.
			if (e != null && e.Button != MouseButtons.Left)
			{
				isRightClick = true;
			}
			// Presses on a checked button change nothing and are not passed to the base handler,
			// so MouseDown is not raised.
			if (!isChecked)
			{
				if (!isRightClick)
				{
					base.ForeColor = downForeColor;
					if (downFont != null)
					{
						Font = downFont;
					}
					if (downImage != null)
					{
						base.Image = downImage;
					}
					Focus();
					isDown = true;
					Refresh();
				}
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			isRightClick = false;
			if (!isChecked)
			{
				// After release, the look follows disabled, then hovered, then resting; checked
				// buttons skip this step and base.OnMouseUp as well.
				isDown = false;
				if (!Enabled)
				{
					if (disabledImage != null && base.Image != disabledImage)
					{
						base.Image = disabledImage;
					}
					base.ForeColor = disabledForeColor;
					if (disabledFont != null)
					{
						Font = disabledFont;
					}
				}
				else if (isHovering)
				{
					if (hoverImage != null && base.Image != hoverImage)
					{
						base.Image = hoverImage;
					}
					base.ForeColor = hoverForeColor;
					if (hoverFont != null)
					{
						Font = hoverFont;
					}
				}
				else
				{
					if (base.Image != normalImage)
					{
						base.Image = normalImage;
					}
					base.ForeColor = normalForeColor;
					if (normalFont != null)
					{
						Font = normalFont;
					}
				}
				Refresh();
				base.OnMouseUp(e);
			}
		}

		public override bool PreProcessMessage(ref Message msg)
		{
			// 256 and 257 are the key-down and key-up messages, and WParam is the virtual-key code
			// (32 Space, 13 Enter, 27 Esc, 9 Tab).
			if (msg.Msg == 257)
			{
				if (isSpaceDown)
				{
					// Releasing Space after a Space press ends the press and clicks; Esc or Tab
					// instead cancels the press without a click and falls through to the base.
					if ((int)msg.WParam == 32)
					{
						OnMouseUp(null);
						PerformClick();
						return true;
					}
					else if ((int)msg.WParam == 27 || (int)msg.WParam == 9)
					{
						isSpaceDown = false;
						OnMouseUp(null);
					}
				}
				// Only the keys handled here return true; other keystrokes are passed on.
			}
			if (msg.Msg == 256)
			{
				if ((int)msg.WParam == 32)
				{
					// Space only shows the pressed look and the click waits for its key-up; Enter
					// clicks at once.
					isSpaceDown = true;
					OnMouseDown(null);
					return true;
				}
				else if ((int)msg.WParam == 13)
				{
					PerformClick();
					return true;
				}
			}
			return base.PreProcessMessage(ref msg);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			// Losing focus during a Space press cancels it and restores the unpressed look;
			// checked buttons keep the down look.
			if (!isChecked)
			{
				isSpaceDown = false;
				OnMouseUp(null);
			}
			base.OnLostFocus(e);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			base.OnPaint(pe);
			// Text is drawn after the image, in ForeColor and the current font, centered whether
			// or not an image is set. With Width 101, Height 30 and a 40 x 14 text: x = 50 - 20 =
			// 30 and y = 15 - 7 = 8, because Width/2 and Height/2 use integer division.
			if (!string.IsNullOrEmpty(Text) && pe != null && base.Font != null)
			{
				SolidBrush solidBrush = new SolidBrush(base.ForeColor);
				SizeF sizeF = pe.Graphics.MeasureString(Text, base.Font);
				PointF point = ((base.Image == null) ? new PointF((float)(Width / 2) - sizeF.Width / 2f, (float)(Height / 2) - sizeF.Height / 2f) : new PointF((float)(Width / 2) - sizeF.Width / 2f, (float)(Height / 2) - sizeF.Height / 2f));
				pe.Graphics.DrawString(Text, base.Font, solidBrush, point);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			Refresh();
			base.OnTextChanged(e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// A button checked before it had a parent could not run SelectInGroup, which returns
			// early without one, so the group pass happens once the button is placed.
			if (isChecked && base.Parent != null)
			{
				SelectInGroup();
			}
		}

		/// <summary>
		/// Only siblings in the same Parent.Controls are searched, so buttons with an equal
		/// GroupName in other containers stay checked. Enabled siblings get their own normal image
		/// but this button's normal font and color, and every matched sibling gets this button's
		/// normalHeight.
		/// </summary>
		private void SelectInGroup()
		{
			if (base.Parent == null)
			{
				return;
			}
			try
			{
				isUpdatingGroup = true;
				foreach (Control control in base.Parent.Controls)
				{
					if (control is cRadioButton)
					{
						cRadioButton cRadioButton = (cRadioButton)control;
						if (cRadioButton.GroupName == GroupName && cRadioButton != this)
						{
							cRadioButton.Checked = false;
							if (cRadioButton.Enabled)
							{
								cRadioButton.Image = cRadioButton.NormalImage;
								cRadioButton.Font = normalFont;
								cRadioButton.ForeColor = normalForeColor;
							}
							cRadioButton.Height = normalHeight;
						}
					}
				}
				// The down look is applied after the siblings are reset, and isChecked is set
				// directly so the Checked setter is not re-entered.
				isChecked = true;
				base.ForeColor = downForeColor;
				if (downFont != null)
				{
					Font = downFont;
				}
				if (downImage != null)
				{
					base.Image = downImage;
				}
				Height = downHeight;
				isUpdatingGroup = false;
			}
			catch
			{
				// On any exception the flag is cleared and the error is swallowed; siblings after
				// the failing one keep their state, and this button's down look is not applied.
				isUpdatingGroup = false;
			}
		}
	}
}
