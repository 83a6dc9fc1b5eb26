/*
 * Declares a grid column whose cells are DataGridViewImageButtonRemoveCell buttons, fixed at 22
 * pixels wide and not resizable by the user.
 */
using System.Windows.Forms;

namespace ASP{
	public class DataGridViewImageButtonRemoveColumn : DataGridViewButtonColumn{
		public DataGridViewImageButtonRemoveColumn()	{
            this.CellTemplate           = new DataGridViewImageButtonRemoveCell();
            this.Width                  = 22;
            this.Resizable              = DataGridViewTriState.False;
		}
	}
}
