/*
 * Event data for a cleared table, carrying only its number, which is fixed after construction.
 */
using System;

namespace Renrotec.GuestEngine.Interfaces
{
	public class TableClearedEventArg : EventArgs
	{
		public int TableNumber { get; private set; }

		public TableClearedEventArg( int table )
		{
			TableNumber = table;
		}
	}
}
