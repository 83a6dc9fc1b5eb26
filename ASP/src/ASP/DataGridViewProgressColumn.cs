using System.Windows.Forms;

namespace ASP
{
    //Our class is derived from DataGridViewImageColumn, meaning 
    //any properties it already has are also available to us.
    public class DataGridViewProgressColumn : DataGridViewImageColumn
    {
        /// <summary>
        /// Cells are created from this template, so values in this column are painted as progress
        /// bars instead of images.
        /// </summary>
        public DataGridViewProgressColumn()
        {
            //Set the cell template
            CellTemplate = new DataGridViewProgressCell();
          
        }
    }
}
