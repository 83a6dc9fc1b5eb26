using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;

namespace System.Windows.Forms
{
  public class cMainTabButton : PictureBox, IButtonControl
  {
    private DialogResult dialogResult = DialogResult.None;
    private Image hoverImage;
    private Image downImage;
    private Image normalImage;
    private Image disabledImage;
    private bool isHovered;
    private bool isDown;
    private bool isDefault;
    private bool spaceKeyDown;
    private string groupName;
    private bool isChecked;
    private bool isSelecting;
    private Color normalForeColor;
    private Color downForeColor;
    private Color hoverForeColor;
    private Color disabledForeColor;
    private Font normalFont;
    private Font downFont;
    private Font hoverFont;
    private Font disabledFont;
    private int normalHeight;
    private int downHeight;
    private bool otherButtonPressed;
    private float textTop;
    private bool useTextTop;
    private float textLeft;
    private bool useTextLeft;
    private Image currentIcon;
    private Image disabledIcon;
    private Image downIcon;
    private Image hoverIcon;
    private Image normalIcon;
    private float iconLeft;
    private float iconTop;
    private bool useIconLeft;
    private bool useIconTop;
    private Font alternateFont;
    private Font mainFont;
    private Font fallbackFont;
    public event cMainTabButton.delRightClick RightClick;

    public cMainTabButton()
    {
      this.normalHeight = this.Height;
      this.downHeight = this.Height;
      this.DoubleBuffered = true;
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
    }

    public Font AlternateFont
    {
      get
      {
        return this.alternateFont;
      }
      set
      {
        this.alternateFont = value;
      }
    }

    public Font MainFont
    {
      get
      {
        return this.mainFont;
      }
      set
      {
        this.mainFont = value;
      }
    }

    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public float IconTop
    {
      get
      {
        return this.iconTop;
      }
      set
      {
        this.iconTop = value;
        this.Refresh();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Category("Appearance")]
    public bool UseIconTop
    {
      get
      {
        return this.useIconTop;
      }
      set
      {
        this.useIconTop = value;
        this.Refresh();
      }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public float IconLeft
    {
      get
      {
        return this.iconLeft;
      }
      set
      {
        this.iconLeft = value;
        this.Refresh();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Category("Appearance")]
    public bool UseIconLeft
    {
      get
      {
        return this.useIconLeft;
      }
      set
      {
        this.useIconLeft = value;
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
        return this.hoverIcon;
      }
      set
      {
        this.hoverIcon = value;
        if (this.isHovered)
          this.currentIcon = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Image DownIcon
    {
      get
      {
        return this.downIcon;
      }
      set
      {
        this.downIcon = value;
        if (this.isDown)
          this.currentIcon = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Image NormalIcon
    {
      get
      {
        return this.normalIcon;
      }
      set
      {
        this.normalIcon = value;
        if (!this.isHovered && !this.isDown && this.Enabled)
          this.currentIcon = value;
        this.Refresh();
      }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Image DisabledIcon
    {
      get
      {
        return this.disabledIcon;
      }
      set
      {
        this.disabledIcon = value;
        if (!this.Enabled)
          this.currentIcon = value;
        this.Refresh();
      }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public float TextTop
    {
      get
      {
        return this.textTop;
      }
      set
      {
        this.textTop = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool UseTextTop
    {
      get
      {
        return this.useTextTop;
      }
      set
      {
        this.useTextTop = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public float TextLeft
    {
      get
      {
        return this.textLeft;
      }
      set
      {
        this.textLeft = value;
        this.Refresh();
      }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool UseTextLeft
    {
      get
      {
        return this.useTextLeft;
      }
      set
      {
        this.useTextLeft = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    public Image HoverImage
    {
      get
      {
        return this.hoverImage;
      }
      set
      {
        this.hoverImage = value;
        if (this.isHovered)
          this.Image = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    public Image DownImage
    {
      get
      {
        return this.downImage;
      }
      set
      {
        this.downImage = value;
        if (this.isDown)
          this.Image = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    public Image NormalImage
    {
      get
      {
        return this.normalImage;
      }
      set
      {
        this.normalImage = value;
        if (!this.isHovered && !this.isDown && this.Enabled)
          this.Image = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    public Image DisabledImage
    {
      get
      {
        return this.disabledImage;
      }
      set
      {
        this.disabledImage = value;
        if (!this.Enabled)
          this.Image = value;
        this.Refresh();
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
        this.Refresh();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Category("Appearance")]
    [Browsable(true)]
    public Color NormalForeColor
    {
      get
      {
        return this.normalForeColor;
      }
      set
      {
        this.normalForeColor = value;
        this.ForeColor = value;
        this.Refresh();
      }
    }

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Category("Appearance")]
    public Color DownForeColor
    {
      get
      {
        return this.downForeColor;
      }
      set
      {
        this.downForeColor = value;
        this.Refresh();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Category("Appearance")]
    [Browsable(true)]
    public Color HoverForeColor
    {
      get
      {
        return this.hoverForeColor;
      }
      set
      {
        this.hoverForeColor = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public Color DisabledForeColor
    {
      get
      {
        return this.disabledForeColor;
      }
      set
      {
        this.disabledForeColor = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [Browsable(true)]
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
        if (value != this.hoverFont && value != this.downFont && value != this.disabledFont)
          this.NormalFont = this.Font;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Font NormalFont
    {
      get
      {
        return this.normalFont;
      }
      set
      {
        this.normalFont = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Font DownFont
    {
      get
      {
        return this.downFont;
      }
      set
      {
        this.downFont = value;
        this.Refresh();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Category("Appearance")]
    public Font HoverFont
    {
      get
      {
        return this.hoverFont;
      }
      set
      {
        this.hoverFont = value;
        this.Refresh();
      }
    }

    [Category("Appearance")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Font DisabledFont
    {
      get
      {
        return this.disabledFont;
      }
      set
      {
        this.disabledFont = value;
        this.Refresh();
      }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int NormalHeight
    {
      get
      {
        return this.normalHeight;
      }
      set
      {
        this.normalHeight = value;
      }
    }

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Category("Appearance")]
    public int DownHeight
    {
      get
      {
        return this.downHeight;
      }
      set
      {
        this.downHeight = value;
      }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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
          this.isDown = false;
          this.isHovered = false;
          this.ForeColor = this.disabledForeColor;
          if (this.disabledFont != null)
            this.Font = this.disabledFont;
          if (this.disabledImage != null)
            this.Image = this.disabledImage;
          if (this.disabledIcon == null)
            return;
          this.currentIcon = this.disabledIcon;
        }
        else if (this.isDown)
        {
          this.ForeColor = this.downForeColor;
          if (this.downFont != null)
            this.Font = this.downFont;
          if (this.downImage != null && this.Image != this.downImage)
            this.Image = this.downImage;
          if (this.downIcon == null || this.currentIcon == this.downIcon)
            return;
          this.currentIcon = this.downIcon;
        }
        else if (this.isHovered)
        {
          this.ForeColor = this.hoverForeColor;
          if (this.hoverFont != null)
            this.Font = this.hoverFont;
          if (this.hoverImage != null)
            this.Image = this.hoverImage;
          else
            this.Image = this.normalImage;
          if (this.hoverIcon != null)
          {
            this.currentIcon = this.hoverIcon;
          }
          else
          {
            this.currentIcon = this.normalIcon;
          }
        }
        else
        {
          this.ForeColor = this.normalForeColor;
          if (this.normalFont != null)
            this.Font = this.normalFont;
          if (this.normalImage != null)
            this.Image = this.normalImage;
          if (this.normalIcon == null)
            return;
          this.currentIcon = this.normalIcon;
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image Image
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
    public ImageLayout BackgroundImageLayout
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

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image BackgroundImage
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
    public bool WaitOnLoad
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

    [Browsable(true)]
    [Category("Design")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string GroupName
    {
      get
      {
        return this.groupName;
      }
      set
      {
        this.groupName = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Category("Appearance")]
    [Browsable(true)]
    public bool Checked
    {
      get
      {
        return this.isChecked;
      }
      set
      {
        this.isChecked = value;
        if (this.isChecked)
        {
          if (this.isSelecting)
            return;
          this.SelectInGroup();
        }
        else
        {
          this.isDown = false;
          this.isHovered = false;
          this.ApplyReleasedState();
          this.Refresh();
        }
      }
    }

    private bool ApplyReleasedState()
    {
      bool flag = false;
      try
      {
        if (!this.Enabled)
        {
          if (this.disabledImage != null && this.Image != this.disabledImage)
            this.Image = this.disabledImage;
          if (this.disabledIcon != null && this.currentIcon != this.disabledIcon)
            this.currentIcon = this.disabledIcon;
          this.ForeColor = this.disabledForeColor;
          if (this.disabledFont != null)
            this.Font = this.disabledFont;
        }
        else if (this.isHovered)
        {
          if (this.hoverImage != null && this.Image != this.hoverImage)
            this.Image = this.hoverImage;
          if (this.hoverIcon != null && this.currentIcon != this.hoverIcon)
            this.currentIcon = this.hoverIcon;
          this.ForeColor = this.hoverForeColor;
          if (this.hoverFont != null)
            this.Font = this.hoverFont;
        }
        else
        {
          if (this.Image != this.normalImage)
            this.Image = this.normalImage;
          if (this.currentIcon != this.normalIcon)
            this.currentIcon = this.normalIcon;
          this.ForeColor = this.normalForeColor;
          if (this.normalFont != null)
            this.Font = this.normalFont;
        }
        this.Height = this.normalHeight;
        flag = true;
      }
      catch (Exception ex)
      {
      }
      return flag;
    }

    public PictureBoxSizeMode SizeMode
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

    public BorderStyle BorderStyle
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
        return this.dialogResult;
      }
      set
      {
        this.dialogResult = value;
      }
    }

    public void NotifyDefault(bool value)
    {
      this.isDefault = value;
    }

    public void PerformClick()
    {
      this.OnClick(EventArgs.Empty);
    }

    protected override void OnClick(EventArgs e)
    {
      if (!this.otherButtonPressed)
      {
        if (!this.isChecked)
          this.SelectInGroup();
        base.OnClick(e);
      }
      else
      {
        if (this.RightClick == null)
          return;
        this.RightClick((object) this, e);
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (!this.isChecked)
      {
        this.isHovered = true;
        if (this.isDown)
        {
          this.ForeColor = this.downForeColor;
          if (this.downFont != null)
            this.Font = this.downFont;
          if (this.downImage != null && this.Image != this.downImage)
            this.Image = this.downImage;
          if (this.downIcon != null && this.currentIcon != this.downIcon)
            this.currentIcon = this.downIcon;
        }
        else
        {
          this.ForeColor = this.hoverForeColor;
          if (this.hoverFont != null)
            this.Font = this.hoverFont;
          if (this.hoverImage != null)
            this.Image = this.hoverImage;
          else
            this.Image = this.normalImage;
          if (this.hoverIcon != null)
            this.currentIcon = this.hoverIcon;
          else
            this.currentIcon = this.normalIcon;
        }
      }
      else
      {
        this.ForeColor = this.downForeColor;
        if (this.downFont != null)
          this.Font = this.downFont;
        if (this.downImage != null && this.Image != this.downImage)
          this.Image = this.downImage;
        if (this.downIcon != null && this.currentIcon != this.downIcon)
          this.currentIcon = this.downIcon;
      }
      base.OnMouseMove(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      if (!this.isChecked)
      {
        this.isHovered = false;
        this.Font = this.normalFont;
        this.ForeColor = this.normalForeColor;
        this.Image = this.normalImage;
        this.currentIcon = this.normalIcon;
      }
      else
      {
        this.ForeColor = this.downForeColor;
        if (this.downFont != null)
          this.Font = this.downFont;
        if (this.downImage != null && this.Image != this.downImage)
          this.Image = this.downImage;
        if (this.downIcon != null && this.currentIcon != this.downIcon)
          this.currentIcon = this.downIcon;
      }
      base.OnMouseLeave(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e != null && e.Button != MouseButtons.Left)
        this.otherButtonPressed = true;
      if (this.isChecked)
        return;
      if (!this.otherButtonPressed)
      {
        this.ForeColor = this.downForeColor;
        if (this.downFont != null)
          this.Font = this.downFont;
        if (this.downImage != null)
          this.Image = this.downImage;
        if (this.downIcon != null)
          this.currentIcon = this.downIcon;
        this.Focus();
        this.isDown = true;
        this.Refresh();
      }
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      this.otherButtonPressed = false;
      if (this.isChecked)
        return;
      this.isDown = false;
      if (!this.Enabled)
      {
        if (this.disabledImage != null && this.Image != this.disabledImage)
          this.Image = this.disabledImage;
        if (this.disabledIcon != null && this.currentIcon != this.disabledIcon)
          this.currentIcon = this.disabledIcon;
        this.ForeColor = this.disabledForeColor;
        if (this.disabledFont != null)
          this.Font = this.disabledFont;
      }
      else if (this.isHovered)
      {
        if (this.hoverImage != null && this.Image != this.hoverImage)
          this.Image = this.hoverImage;
        if (this.hoverIcon != null && this.currentIcon != this.hoverIcon)
          this.currentIcon = this.hoverIcon;
        this.ForeColor = this.hoverForeColor;
        if (this.hoverFont != null)
          this.Font = this.hoverFont;
      }
      else
      {
        if (this.Image != this.normalImage)
          this.Image = this.normalImage;
        if (this.currentIcon != this.normalIcon)
          this.currentIcon = this.normalIcon;
        this.ForeColor = this.normalForeColor;
        if (this.normalFont != null)
          this.Font = this.normalFont;
      }
      this.Refresh();
      base.OnMouseUp(e);
    }

    public override bool PreProcessMessage(ref Message msg)
    {
      if (msg.Msg == 257)
      {
        if (this.spaceKeyDown)
        {
          if ((int) msg.WParam == 32)
          {
            this.OnMouseUp((MouseEventArgs) null);
            this.PerformClick();
          }
          else if ((int) msg.WParam == 27 || (int) msg.WParam == 9)
          {
            this.spaceKeyDown = false;
            this.OnMouseUp((MouseEventArgs) null);
          }
        }
        if ((int) msg.WParam != 32)
          return base.PreProcessMessage(ref msg);
        return true;
      }
      if (msg.Msg != 256)
        return base.PreProcessMessage(ref msg);
      if ((int) msg.WParam == 32)
      {
        this.spaceKeyDown = true;
        this.OnMouseDown((MouseEventArgs) null);
      }
      else if ((int) msg.WParam == 13)
        this.PerformClick();
      else
        return base.PreProcessMessage(ref msg);
      return true;
    }

    protected override void OnLostFocus(EventArgs e)
    {
      if (!this.isChecked)
      {
        this.spaceKeyDown = false;
        this.OnMouseUp((MouseEventArgs) null);
      }
      base.OnLostFocus(e);
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
      pe.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
      Font font1 = this.Font;
      if (Environment.OSVersion.Version.Major < 6)
      {
        if (this.alternateFont != null)
        {
          base.Font = this.alternateFont;
        }
        else
        {
          if (this.fallbackFont == null || this.fallbackFont.Size != font1.Size || this.fallbackFont.Style != font1.Style)
          {
            Font font2 = new Font(StringDecoder.Decode(898870951 - 260848809 ^ 638016674), font1.Size, font1.Style);
            base.Font = font2;
            if (this.fallbackFont != null)
              this.fallbackFont.Dispose();
            this.fallbackFont = font2;
          }
          else
            base.Font = this.fallbackFont;
        }
      }
      else if (this.mainFont != null)
      {
        base.Font = this.mainFont;
      }
      else
      {
        if (this.fallbackFont == null || this.fallbackFont.Size != font1.Size || this.fallbackFont.Style != font1.Style)
        {
          Font font3 = new Font(StringDecoder.Decode(unchecked(-502446338 - 1737064397) ^ 2055465565), font1.Size, font1.Style);
          base.Font = font3;
          if (this.fallbackFont != null)
            this.fallbackFont.Dispose();
          this.fallbackFont = font3;
        }
        else
          base.Font = this.fallbackFont;
      }
      base.OnPaint(pe);
      if (!string.IsNullOrEmpty(this.Text) && pe != null && this.Font != null)
      {
        SolidBrush brush = new SolidBrush(this.ForeColor);
        SizeF sizeF = pe.Graphics.MeasureString(this.Text, this.Font);
        PointF point = new PointF();
        if (this.useTextTop)
          point.Y = this.textTop;
        else
          point.Y = (float) (this.Height / 2) - sizeF.Height / 2f;
        if (this.useTextLeft)
          point.X = this.textLeft;
        else
          point.X = (float) (this.Width / 2) - sizeF.Width / 2f;
        pe.Graphics.DrawString(this.Text, this.Font, (Brush) brush, point);
      }
      if (pe == null || this.currentIcon == null)
        return;
      PointF point1 = new PointF();
      if (this.useIconTop)
        point1.Y = this.iconTop;
      else
        point1.Y = (float) (this.Height / 2 - this.currentIcon.Height / 2);
      if (this.useIconLeft)
        point1.X = this.iconLeft;
      else
        point1.X = (float) (this.Width / 2 - this.currentIcon.Width / 2);
      pe.Graphics.DrawImage(this.currentIcon, new RectangleF(point1.X, point1.Y, (float) this.currentIcon.Width, (float) this.currentIcon.Height));
    }

    protected override void OnTextChanged(EventArgs e)
    {
      this.Refresh();
      base.OnTextChanged(e);
    }

    private void SelectInGroup()
    {
      if (this.Parent == null)
        return;
      this.isSelecting = true;
      try
      {
        foreach (Control control in this.Parent.Controls)
        {
          if (control is cMainTabButton)
          {
            cMainTabButton button = (cMainTabButton) control;
            if (button.Checked && button.GroupName == this.GroupName && button != this)
              button.Checked = false;
          }
        }
        this.isChecked = true;
        this.ForeColor = this.downForeColor;
        if (this.downFont != null)
          this.Font = this.downFont;
        if (this.downImage != null)
          this.Image = this.downImage;
        if (this.downIcon != null)
          this.currentIcon = this.downIcon;
        this.Height = this.downHeight;
        this.isSelecting = false;
      }
      catch
      {
        this.isSelecting = false;
      }
    }

    public delegate void delRightClick(object sender, EventArgs e);
  }
}
