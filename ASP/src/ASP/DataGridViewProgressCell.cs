/*
 * Draws an integer progress value in an image cell as a filled bar with a text label. The grid
 * calls GetFormattedValue, which returns a shared 1x1 32-bit ARGB bitmap so the image-cell base
 * always has an Image. Paint then lets the base draw the background and borders, and draws the bar
 * and label on top. Non-negative values get a bar and a label, while -1 and -2 get a fixed label
 * with no bar.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ASP{

internal class DataGridViewProgressCell: DataGridViewImageCell{

        //Used to make custom cell consistent with a DataGridViewImageCell
		static Image oEmptyImage = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

		/// <summary>
		/// ValueType is int because Paint unboxes the raw cell value straight to int, and any other
		/// boxed type would throw there.
		/// </summary>
		public DataGridViewProgressCell()		{
			this.ValueType = typeof(int);
		}

        //Method required to make the Progress Cell consistent with the default Image Cell. 
        //The default Image Cell assumes an Image as a value, although an Image value is not used. 
		protected override object GetFormattedValue(object value,
			int rowIndex, ref DataGridViewCellStyle cellStyle,
			TypeConverter valueTypeConverter,
			TypeConverter formattedValueTypeConverter,
			DataGridViewDataErrorContexts context)		{

            // Every value formats to the same shared bitmap, so the progress number never passes
            // through image formatting.
            return oEmptyImage;
		}

        
        protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds,
            System.Drawing.Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates cellState, object value,
			object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle,
			DataGridViewAdvancedBorderStyle advancedBorderStyle,DataGridViewPaintParts paintParts){

			// A null value paints as 0.
			int iProgress = 0;

			if (value != null){
				iProgress = (int) value;
			}
			// For example, 45 gives 0.45 and 100 gives 1.0.
			float fPercentage = iProgress / 100.0f;

			Brush oBackBrush = new SolidBrush(cellStyle.BackColor);
			Brush oForeBrush = new SolidBrush(cellStyle.ForeColor);


            // The base paints the background, border and selection but not ContentForeground, so
            // the 1x1 placeholder image is never drawn over the bar.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex,  cellState, value,
                    formattedValue, errorText, cellStyle,
                    advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);     

			if (fPercentage >= 0.0){
				// The bar is inset 2 pixels on each side: for 45 in a 200-pixel-wide cell its
				// width is Convert.ToInt32(0.45 * 200 - 4) = 86, and its height is
				// cellBounds.Height - 4.
				graphics.FillRectangle(new SolidBrush(Color.FromArgb(163, 189, 242 )), 
                    cellBounds.X + 2, cellBounds.Y + 2, 
					Convert.ToInt32((fPercentage * 
					cellBounds.Width)-4), cellBounds.Height - 4);

				// Zero and exactly 100 draw a fixed decoded label instead of the number, and any
				// other value draws the number followed by a decoded suffix, 6 pixels in from the
				// left.
				if (fPercentage == 0.0){
                    graphics.DrawString(StringDecoder.Decode(-2037473911 ^ -2037469133), cellStyle.Font, oForeBrush,
                        cellBounds.X + 6, cellBounds.Y + 2);
                }else if(iProgress == 100){
                    graphics.DrawString(StringDecoder.Decode(-2037473911 ^ -2037469091), cellStyle.Font, oForeBrush,
                        cellBounds.X + 6, cellBounds.Y + 2);
				}else{
                    graphics.DrawString(iProgress.ToString() + StringDecoder.Decode(1011811099 ^ 1011821515), cellStyle.Font, oForeBrush,
                       cellBounds.X + 6, cellBounds.Y + 2);
				}
			}else if(iProgress < 0){
				// Negative values draw no bar, and only -1 and -2 have a label; any other negative
				// value leaves just the base background and border.
				if (iProgress == -1){
                    graphics.DrawString(StringDecoder.Decode(738548383 ^ 738555767), cellStyle.Font, oForeBrush,
                        cellBounds.X + 6, cellBounds.Y + 2);
                }else if(iProgress == -2){
                    graphics.DrawString(StringDecoder.Decode(446253823 ^ 446260467), cellStyle.Font, oForeBrush,
                        cellBounds.X + 6, cellBounds.Y + 2);
                }
			}else{
				if (DataGridView.CurrentRow.Index == rowIndex){
                    graphics.DrawString(iProgress.ToString() + StringDecoder.Decode(-1888403455 ^ -1888393007), cellStyle.Font,
						new SolidBrush(cellStyle.SelectionForeColor),
						cellBounds.X + 6, cellBounds.Y + 2);
				}else{
                    graphics.DrawString(iProgress.ToString() + StringDecoder.Decode((845942179 >> 2) ^ 211495864), cellStyle.Font,
						oForeBrush,
						cellBounds.X + 6, cellBounds.Y + 2);
				}
			}
		}
    }
}
