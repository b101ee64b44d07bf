using Renrotec.GuestEngine.Interfaces;

namespace Renrotec.GuestEngine.QSRSimulator
{
    /// <summary>
    /// Provides an interface for autonomous QSR table management.
    /// </summary>
    public class TableManagement : ITableManagement
    {

        /// <summary>
        /// Notify the table management system that a table has been seated.
        /// </summary>
        /// <param name="tableNumber">The table number.</param>
        /// <param name="numberInParty">The number in party.</param>
        public bool SeatTable(int tableNumber, int numberInParty)
        {
            // Returns true for any table number and party size, including zero or negative values,
            // and records nothing, so a later unseat or dirty call for this table also succeeds.
            return true;
        }

        /// <summary>
        /// Notify the table management system that a table has been unseated.
        /// </summary>
        /// <param name="tableNumber">The table number.</param>
        public bool UnseatTable(int tableNumber)
        {
            // Succeeds even if the table was never seated, since no seating state is held to check
            // against.
            return true;
        }


        /// <summary>
        /// Notify the table management system that a table has been dirtied.
        /// </summary>
        /// <param name="tableNumber">The table number.</param>
        public bool SetTableDirtied(int tableNumber)
        {
            return true;
        }

        /// <summary>
        /// Notify the table management system that a table has been cleared.
        /// </summary>
        /// <param name="tableNumber">The table number.</param>
        public bool SetTableCleared(int tableNumber)
        {
            return true;
        }

        /// <summary>
        /// Notify the table management system that a check has been paid for a table.
        /// </summary>
        /// <param name="tableNumber">The table number.</param>
        /// <param name="checkNumber">The check number.</param>
        public bool SetTableCheckPaid(int tableNumber, int checkNumber)
        {
            // The check number is accepted without validation, and paying twice for the same check
            // still returns true.
            return true;
        }
    }
}
