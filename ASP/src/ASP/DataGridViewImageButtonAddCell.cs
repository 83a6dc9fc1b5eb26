/*
 * Image-button cell for DataGridView whose normal, disabled and hot bitmaps start as one resource
 * icon; LoadImages copies them into the base cell's image fields.
 */
using System.Drawing;
using ASP.Properties;

namespace ASP
{
	public class DataGridViewImageButtonAddCell : DataGridViewImageButtonCell
	{
		private Bitmap normalImage;

		private Bitmap disabledImage;

		private Bitmap hotImage;

		private bool deleteState;

		public bool DeleteState
		{
			get
			{
				return deleteState;
			}
			set
			{
				deleteState = value;
			}
		}

		public override void LoadImages()
		{
			_buttonImageNormal = normalImage;
			_buttonImageDisabled = disabledImage;
			_buttonImageHot = hotImage;
			deleteState = false;
		}

		public void LoadOtherImages(Bitmap imgNormal, Bitmap imgDisabled, Bitmap imgHot)
		{
			normalImage = imgNormal;
			disabledImage = imgDisabled;
			hotImage = imgHot;
			LoadImages();
			// Set after LoadImages, which clears the flag, so a cell given other images reports
			// DeleteState as true.
			deleteState = true;
		}

		public DataGridViewImageButtonAddCell()
		{
			normalImage = global::ASP.Properties.Resources.about_icon;
			disabledImage = global::ASP.Properties.Resources.about_icon;
			hotImage = global::ASP.Properties.Resources.about_icon;
		}
	}
}
