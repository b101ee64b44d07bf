/*
 * Listener contract with Start and Stop controls, plus events for tables being seated or cleared.
 */
using System;

namespace Renrotec.GuestEngine.Interfaces
{
	public interface ITableEventListener
	{
		void Start();
		void Stop();

		event EventHandler<TableSeatedEventArg> OnTableSeated;
		event EventHandler<TableClearedEventArg> OnTableCleared;
	}
}
