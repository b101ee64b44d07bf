/*
 * Wraps a docked WinForms property grid in a 450 by 500 dialog centred on its parent; SetObject
 * shows the given object's properties.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Renrotec.ManagementInspector.Forms
{
    /// <summary>
    /// A dialog showing one object's properties.
    /// </summary>
    public class PropertyGrid : Form
    {
        /// <summary>
        /// The dialog's class has the same name as the WinForms control, so the field's type is
        /// written in full.
        /// </summary>
        private readonly System.Windows.Forms.PropertyGrid grid = new System.Windows.Forms.PropertyGrid();

        public PropertyGrid()
        {
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
            Size = new Size(450, 500);
            StartPosition = FormStartPosition.CenterParent;
        }

        public void SetObject(object obj)
        {
            grid.SelectedObject = obj;
        }
    }
}
