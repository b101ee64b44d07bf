/*
 * Commands that change a table's state (seating, unseating, check paid, dirtied, cleared), each
 * keyed by table number and returning a bool.
 */
namespace Renrotec.GuestEngine.Interfaces
{
	public interface ITableManagement
	{
		bool SeatTable(int tableNumber, int numberInParty);
		bool UnseatTable(int tableNumber);
		bool SetTableCheckPaid(int tableNumber, int checkNumber);
		bool SetTableDirtied(int tableNumber);
		bool SetTableCleared(int tableNumber);
	}
}
