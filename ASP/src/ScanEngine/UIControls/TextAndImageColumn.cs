/*
 * Provides a grid text column whose cells draw an image at their top-left corner and shift the
 * text right by the image's width. The column holds a default image. Each TextAndImageCell may
 * hold its own image and otherwise shows its owning column's image. Both types copy their image
 * fields in Clone, so copies made from the column or cell template keep the image. Paint draws the
 * normal text cell first and then the image on top of it.
 */
namespace ScanEngine.UIControls
{
    using System.Drawing;
    using System.Windows.Forms;

    public class TextAndImageColumn : DataGridViewTextBoxColumn
    {
        private Image _imageValue;
        private Size _imageSize;

        public TextAndImageColumn()
        {
            // Makes every new cell in this column a TextAndImageCell.
            this.CellTemplate = new TextAndImageCell();
        }

        public override object Clone()
        {
            // The base Clone copies only the standard column properties, so the cached image and
            // size are copied here.
            var myClone = base.Clone() as TextAndImageColumn;
            myClone._imageValue = _imageValue;
            myClone._imageSize = _imageSize;
            return myClone;
        }

        public Image Image
        {
            get
            {
                return this._imageValue;
            }
            set
            {
                if (Image != value)
                {
                    _imageValue = value;
                    // A null value throws here when it replaces a non-null image, because Size is
                    // read without a check.
                    _imageSize = value.Size;
                    if (InheritedStyle != null)
                    {
                        var inheritedPadding = InheritedStyle.Padding;
                        // Sets the left padding to the image width so the text starts after the
                        // image. For example, a 16×16 image gives a left padding of 16, and the
                        // top, right and bottom padding are kept from InheritedStyle.
                        DefaultCellStyle.Padding = new Padding(_imageSize.Width,
                            inheritedPadding.Top, inheritedPadding.Right,
                            inheritedPadding.Bottom);
                    }
                }
            }
        }

        private TextAndImageCell TemplateCell
        {
            get
            {
                return this.CellTemplate as TextAndImageCell;
            }
        }

        // Used to expose the cached image size
        // to the cell type.
        internal Size imageSize
        {
            get
            {
                return _imageSize;
            }
        }
    }

    public class TextAndImageCell : DataGridViewTextBoxCell
    {
        private Image _imageValue;
        private Size _imageSize;

        public override object Clone()
        {
            var myClone = base.Clone() as TextAndImageCell;
            myClone._imageValue = _imageValue;
            myClone._imageSize = _imageSize;
            return myClone;
        }

        public Image Image
        {
            get
            {
                if (this.OwningColumn == null || OwningTextAndImageColumn == null)
                {
                    return _imageValue;
                }
                // A cell with no image of its own falls back to the column's image.
                return _imageValue ?? this.OwningTextAndImageColumn.Image;
            }
            set
            {
                if (_imageValue != value)
                {
                    _imageValue = value;
                    _imageSize = value.Size;
                    // Padding goes on this cell's own Style, so only this cell's text shifts and
                    // the column default is untouched.
                    var currentPadding = Style.Padding;
                    Style.Padding = new Padding(_imageSize.Width,
                        currentPadding.Top, currentPadding.Right,
                        currentPadding.Bottom);
                }
            }
        }

        protected override void Paint(Graphics graphics,
            Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value,
            object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Paint the base content
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState,
                value, formattedValue, errorText, cellStyle,
                advancedBorderStyle, paintParts);

            if (this.Image != null)
            {
                // Draw the image clipped to the cell.
                var container = graphics.BeginContainer();

                graphics.SetClip(cellBounds);
                // The image is drawn at its natural size, so any part beyond the cell bounds is
                // cut off by the clip.
                graphics.DrawImageUnscaled(Image, cellBounds.Location);

                graphics.EndContainer(container);
            }
        }

        private TextAndImageColumn OwningTextAndImageColumn
        {
            get
            {
                return this.OwningColumn as TextAndImageColumn;
            }
        }
    }
}
