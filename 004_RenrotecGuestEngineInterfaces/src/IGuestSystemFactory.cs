/*
 * Factory contract that supplies both the table-management commands and the table-event listener.
 */
namespace Renrotec.GuestEngine.Interfaces
{
	public interface IGuestSystemFactory
	{
		ITableManagement GetTableManagement();
		ITableEventListener GetTableEventListener();
	}
}
