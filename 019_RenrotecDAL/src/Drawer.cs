using System;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `Drawer` table.	
	/// </summary>	
	public class Drawer
	{
		/// <summary>
		/// An empty constructor to build a Drawer.
		/// </summary>
		public Drawer()
		{
		}
		
		#region Columns

		public System.Guid DrawerId { get; set; } // DrawerId (Primary key)
		
		/// <summary>
		/// PrinterId is nullable, so a drawer may have no printer and Printer is then null.
		/// </summary>
		public System.Guid? PrinterId { get; set; } // PrinterID
		
		public string DrawerName { get; set; } // DrawerName
		
		public int DrawerNumber { get; set; } // DrawerNumber
		
		public bool IsActive { get; set; } // IsActive
		
		#endregion

		#region Associations

		/// <summary>
		/// Parent Printer pointed by [Drawer].([PrinterID]) (FK_Drawer_Printer)
		/// </summary>
		public virtual Printer Printer { get; set; } // FK_Drawer_Printer

		#endregion
}
}
