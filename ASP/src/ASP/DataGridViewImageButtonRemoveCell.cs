/*
 * Supplies the images for an image button cell, using the single about_icon resource for the
 * normal, disabled and hot states alike.
 */
using System.Windows.Forms;
using ScanEngine.Core;

namespace ASP
{
	public class DataGridViewImageButtonRemoveCell : DataGridViewImageButtonCell
	{		
		public override void LoadImages()
		{ 
			_buttonImageNormal		= ASP.Properties.Resources.about_icon;
			_buttonImageDisabled	= ASP.Properties.Resources.about_icon;
			_buttonImageHot         = ASP.Properties.Resources.about_icon;
		}
	}					
}
