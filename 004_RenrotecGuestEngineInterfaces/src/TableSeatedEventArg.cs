/*
 * Event data for a seated table, holding its table number and guest count; both are set only in
 * the constructor.
 */
using System;

namespace Renrotec.GuestEngine.Interfaces
{
	public class TableSeatedEventArg : EventArgs
	{
		public int TableNumber { get; private set; }

		public int GuestCount { get; private set; }

		/// <summary>
		/// Both arguments are stored exactly as given, with no range checks.
		/// </summary>
		public TableSeatedEventArg( int table, int count )
		{
			TableNumber = table;
			GuestCount = count;
		}
	}
}
