/*
 * Paints a button cell by building the button from three horizontal sprite strips (left cap,
 * middle, right cap) and writing a resource-loaded caption over it. Each strip holds one frame per
 * button state side by side. Paint picks the frame column from ButtonState, picks the left strip
 * and caption text from Enabled, and stretches the cropped middle frame to fill the width between
 * the caps. The abstract LoadImages fills the image fields and runs from the base constructor.
 * DataGridViewStartupButtonCell provides the concrete images, and DataGridViewStartupButtonColumn
 * uses that cell as its template.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ScanEngine.Core;
using Microsoft.Win32;

namespace ASP {
    public abstract class DataGridViewStartupImageButtonCell : DataGridViewButtonCell {
        private bool _buttonIsEnabled = false;
        private PushButtonState _buttonState = PushButtonState.Normal;
        private int _buttonHeight = 26;
        private int _buttonWidth = 90;
        private int _buttonXPos = 0;
        private int _buttonYPos = 4;
        private Image _buttonImage;
        protected Image m_LeftImageDisable;
        protected Image m_LeftImagetEnable;
        protected Image m_MiddleImage;
        protected Image m_RightImage;
        private bool m_ImageHasDisabledImage;

        public abstract void LoadImages();
        protected DataGridViewStartupImageButtonCell() {
            // LoadImages runs before any derived constructor body, so an override may only assign
            // images and must not rely on state set in its own constructor.
            LoadImages();
        }


        #region Properties
        /// <summary>
        /// When true, every strip is split into four frames instead of three.
        /// </summary>
        public bool ImageContainsDisableImage {
            get {
                return m_ImageHasDisabledImage;
            }
            set {
                m_ImageHasDisabledImage = value;
            }
        }

        public int Height {
            get {
                return this._buttonHeight;
            }
            set {
                this._buttonHeight = value;
            }
        }

        public int Width {
            get {
                return this._buttonWidth;
            }
            set {
                this._buttonWidth = value;
            }
        }

        public int XPos {
            get {
                return this._buttonXPos;
            }
            set {
                this._buttonXPos = value;
            }
        }

        /// <summary>
        /// Paint recomputes the vertical offset from the cell and middle-image heights on every
        /// call, so a value set here does not survive into drawing.
        /// </summary>
        public int YPos {
            get {
                return this._buttonYPos;
            }
            set {
                this._buttonYPos = value;
            }
        }

        public bool Enabled {
            get {
                return this._buttonIsEnabled;
            }
            set {
                this._buttonIsEnabled = value;
            }
        }


        public PushButtonState ButtonState {
            get {
                return this._buttonState;
            }
            set {
                this._buttonState = value;
            }
        }
        #endregion Properties

        #region Overriden Methods
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts) {
            //Check whether the cell is selected
            if ((elementState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected) {
                // The whole cell is filled first, with the selection colour when selected and the
                // normal background otherwise, so nothing from an earlier paint shows through.
                graphics.FillRectangle(new SolidBrush(cellStyle.SelectionBackColor), cellBounds);
            }
            else {
                graphics.FillRectangle(new SolidBrush(cellStyle.BackColor), cellBounds);
            }

            // Draw the cell border
            Pen pen = new Pen(Color.FromArgb(51, 51, 63), 1);

            // This draws a fixed 180-by-2 outline 57 pixels below the cell top, independent of the
            // cell's actual width.
            graphics.DrawRectangle(pen, cellBounds.X, cellBounds.Y + 57, 180, 2);

            //Calculate the dimensions of the button
            Rectangle rectButton;
            rectButton = new Rectangle();

            rectButton.Height = _buttonHeight;
            rectButton.Width = _buttonWidth;
            rectButton.X = cellBounds.X + _buttonXPos;
            // This centres the middle strip vertically: a 60-pixel cell with a 26-pixel strip
            // gives 30 - 13 + 1 = 18.
            _buttonYPos = (cellBounds.Height / 2) - (m_MiddleImage.Height / 2) + 1;
            rectButton.Y = cellBounds.Y + _buttonYPos;



            _buttonImage = m_LeftImagetEnable;
            // The enabled caption key is loaded first and replaced below when the button is
            // disabled, so exactly one of the two keys is shown.
            string strText = ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-238135452 ^ -238126774));

            if (!_buttonIsEnabled) {
                // Only the left cap changes when disabled; the middle and right strips are the
                // same for both states.
                _buttonImage = m_LeftImageDisable;
                strText = ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode((-1151103840 >> 2) ^ -287781506));
            }


            // If any of the three images is null, the cell shows only its background and line,
            // with no button or caption.
            if (_buttonImage != null & m_MiddleImage != null & m_RightImage != null) {


                ImageAttributes imageAttr = new ImageAttributes();
                imageAttr.SetWrapMode(WrapMode.Tile);

                int iSegments = 3;// it's actually count of segments
                if (m_ImageHasDisabledImage) {
                    iSegments = 4;
                }

                // Frame width is the strip width divided by the frame count; for example, a
                // 30-pixel left strip with three frames gives 10-pixel frames.
                int iLeftW = _buttonImage.Width / iSegments;
                int iRightW = m_RightImage.Width / iSegments;
                int iMiddleW = m_MiddleImage.Width / iSegments;


                // This is the width left for the middle section; a 90-pixel button with 10-pixel
                // caps gives 70.
                int tmpWidth = rectButton.Width - (iLeftW + iRightW);


                int iCurrState = 0;
                // This maps PushButtonState values to frame columns: Normal (1) to frame 0, Hot
                // (2) to frame 2 and Pressed (3) to frame 1. Any other state, such as Disabled or
                // Default, stays on frame 0.
                switch (Convert.ToInt32(_buttonState)) {
                    case 1:
                        iCurrState = 0;
                        break;
                    case 2:
                        iCurrState = 2;
                        break;
                    case 3:
                        iCurrState = 1;
                        break;
                }



                // The source x offset is the frame index times the frame width, so Pressed with
                // 10-pixel frames reads from x = 10.
                int tmpOffset = iCurrState * iLeftW;
                int tmpOffset2 = iCurrState * iMiddleW;
                int tmpOffset3 = iCurrState * iRightW;

                // The middle frame is cut out into its own bitmap because it is stretched across
                // the whole middle width with tile wrap mode.
                Image bitmapMid = cCrop(m_MiddleImage, new Rectangle(tmpOffset2, 0, iMiddleW, m_MiddleImage.Height));

                Rectangle leftRect = new Rectangle(rectButton.X, rectButton.Y, iLeftW, _buttonImage.Height);
                Rectangle MidRect = new Rectangle(rectButton.X + iLeftW, rectButton.Y + 0, tmpWidth, m_MiddleImage.Height);
                Rectangle RightRect = new Rectangle(rectButton.X + (iLeftW + tmpWidth), rectButton.Y + 0, iRightW, m_RightImage.Height);
                graphics.DrawImage(_buttonImage, leftRect, tmpOffset, 0, iLeftW, _buttonImage.Height, GraphicsUnit.Pixel);
                // The bitmap is already cropped to the current frame, so its source starts at 0.
                graphics.DrawImage(bitmapMid, MidRect, 0, 0, iMiddleW, m_MiddleImage.Height, GraphicsUnit.Pixel, imageAttr);
                // The cropped copy is a new bitmap made on each paint and is disposed as soon as
                // it has been drawn.
                bitmapMid.Dispose();
                graphics.DrawImage(m_RightImage, RightRect, tmpOffset3, 0, iRightW, m_RightImage.Height, GraphicsUnit.Pixel);




                // The caption is fitted into the middle section plus the right cap, because it
                // starts just inside the middle rectangle.
                SolidBrush textBrush = new SolidBrush(cellStyle.ForeColor);
                Font textFont = cellStyle.Font;
                SizeF sizeString = graphics.MeasureString(strText, textFont);
                PointF textLoc = new PointF();
                float fontSize = textFont.Size;
                float minimumSize = 7.0F;
                int bWidth = tmpWidth + iRightW; //button width
                // If the caption is too wide and fits at 7 points, the size steps down one point
                // at a time from the original until it fits, so 10pt text that fits at 8pt ends at
                // 8pt. If it does not fit even at 7 points, it stays at 7 points and may overflow.
                if (sizeString.Width > bWidth) {
                    textFont = new Font(textFont.FontFamily, minimumSize, textFont.Style, textFont.Unit);
                    sizeString = graphics.MeasureString(strText, textFont);
                    if (sizeString.Width <= bWidth) {
                        textFont = new Font(textFont.FontFamily, fontSize, textFont.Style, textFont.Unit);
                        sizeString = graphics.MeasureString(strText, textFont);
                        while (sizeString.Width > bWidth) {
                            fontSize = fontSize - 1;
                            textFont = new Font(textFont.FontFamily, fontSize, textFont.Style, textFont.Unit);
                            sizeString = graphics.MeasureString(strText, textFont);
                        }
                    }
                }

                // The caption is centred vertically on the button, raised 1 pixel, and placed 2
                // pixels inside the middle section.
                textLoc.Y = rectButton.Top + ((rectButton.Height / 2) - (sizeString.Height / 2)) - 1;
                textLoc.X = MidRect.Left + 2;
                graphics.DrawString(strText, textFont, textBrush, textLoc);
            }

        }

        /// <summary>
        /// The source is copied into a temporary bitmap disposed by using, and the returned clone
        /// of the crop area belongs to the caller.
        /// </summary>
        private static Image cCrop(Image oImage, Rectangle oCropRect) {
            using (Bitmap oBitTmp = new Bitmap(oImage)) {
                return oBitTmp.Clone(oCropRect, oBitTmp.PixelFormat);
            }
        }
        #endregion Overriden Methods
    }

    /// <summary>
    /// The column template is the concrete startup button cell, with a fixed 22-pixel width that
    /// the user cannot resize.
    /// </summary>
    public class DataGridViewStartupButtonColumn : DataGridViewButtonColumn {
        public DataGridViewStartupButtonColumn() {
            this.CellTemplate = new DataGridViewStartupButtonCell();
            this.Width = 22;
            this.Resizable = DataGridViewTriState.False;
        }
    }


    public class DataGridViewStartupButtonCell : DataGridViewStartupImageButtonCell {

        /// <summary>
        /// The enabled and disabled states have separate left caps but share the middle and right
        /// strips.
        /// </summary>
        public override void LoadImages() {
            m_LeftImagetEnable = Properties.Resources.enable_left;
            m_LeftImageDisable = Properties.Resources.disable_left;
            m_MiddleImage = Properties.Resources.enable_middle;
            m_RightImage = Properties.Resources.enable_right;
        }
    }

}
