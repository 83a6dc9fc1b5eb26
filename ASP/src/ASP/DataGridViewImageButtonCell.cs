using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ASP
{
	/// <summary>
	/// Button cell drawn as an image: the normal, hot (mouse over) or disabled image that LoadImages
	/// supplies, centred in the cell.
	/// </summary>
	public class DataGridViewImageButtonCell : DataGridViewButtonCell
	{
		private bool _enabled = true;
		private PushButtonState _buttonState = PushButtonState.Normal;
		protected Image _buttonImageNormal;
		protected Image _buttonImageHot;
		protected Image _buttonImageDisabled;

		public DataGridViewImageButtonCell()
		{
			LoadImages();
		}

		public virtual void LoadImages()
		{
		}

		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public PushButtonState ButtonState
		{
			get { return _buttonState; }
			set { _buttonState = value; }
		}

		public override object Clone()
		{
			DataGridViewImageButtonCell oCell = (DataGridViewImageButtonCell)base.Clone();
			oCell._buttonImageNormal = _buttonImageNormal;
			oCell._buttonImageHot = _buttonImageHot;
			oCell._buttonImageDisabled = _buttonImageDisabled;
			oCell._enabled = _enabled;
			return oCell;
		}

		protected override void OnMouseEnter(int rowIndex)
		{
			_buttonState = PushButtonState.Hot;
			base.OnMouseEnter(rowIndex);
		}

		protected override void OnMouseLeave(int rowIndex)
		{
			_buttonState = PushButtonState.Normal;
			base.OnMouseLeave(rowIndex);
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
			DataGridViewPaintParts paintParts)
		{
			Color oBack = (elementState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor;
			using (SolidBrush oBrush = new SolidBrush(oBack))
				graphics.FillRectangle(oBrush, cellBounds);
			PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

			// Cells whose images are set after construction (the add cell) load them at first paint.
			if (_buttonImageNormal == null)
				LoadImages();
			Image oImage = !_enabled ? _buttonImageDisabled : (_buttonState == PushButtonState.Hot ? _buttonImageHot : _buttonImageNormal);
			if (oImage != null)
			{
				graphics.DrawImage(oImage, cellBounds.X + (cellBounds.Width - oImage.Width) / 2,
					cellBounds.Y + (cellBounds.Height - oImage.Height) / 2, oImage.Width, oImage.Height);
			}
		}
	}
}
