/*
 * Button column fixed at 22 px and not resizable, whose cells are cloned from a
 * DataGridViewImageButtonAddCell template.
 */
using System.Windows.Forms;
using ASP.Properties;

namespace ASP
{
	public class DataGridViewImageButtonAddColumn : DataGridViewButtonColumn
	{
		public DataGridViewImageButtonAddColumn()
		{
			base.CellTemplate = new DataGridViewImageButtonAddCell();
			base.Width = 22;
			base.Resizable = DataGridViewTriState.False;
		}
	}
}
