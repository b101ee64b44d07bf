/*
 * Exposes the table-state operations of ITableManagement as a lazily created singleton and turns
 * each call into a small parameter struct posted to the kitchen queue through QsrQueue. No state
 * is kept here: every method builds its message, sends it and returns true. A failure to send
 * surfaces only as the exception that QsrQueue logs and rethrows. Unseating a table and clearing
 * it send the same TableCleared command.
 */
using System.Messaging;
using Renrotec.GuestEngine.Interfaces;
using log4net;
using Renrotec.QSRLibrary.Data;

namespace Renrotec.GuestEngine.QSRAdapter
{
    /// <summary>
    /// QSR message queue api adapter.
    /// This object provides table update methods and sends each update
    /// to the QSR kitchen message queue.
    /// </summary>
    public class TableManagement : ITableManagement
    {
		private static readonly ILog Log = LogManager.GetLogger("KitchenManager");
    
        private static TableManagement instance;
        public static ITableManagement Instance
        {
            get
            {
                // Locks on the type object, so concurrent first calls create only one instance.
                lock (typeof(TableManagement))
                {
                    if (instance == null)
                    {
                        instance = new TableManagement();
                    }

                    return instance;
                }
            }
        }

        private TableManagement() { 
        }

        #region ITableManagement Members

        /// <summary>
        /// Sends TableOpened with numberInParty as the guest count, so table 12 with 4 guests
        /// becomes TableNumber 12 and GuestCount 4.
        /// </summary>
        public bool SeatTable(int tableNumber, int numberInParty)
        {
            Log.DebugFormat("SeatTable: Table = {0}, GuestCount = {1}", tableNumber, numberInParty);

            var opMsg = new TableOpenParam();
            opMsg.TableNumber = tableNumber;
            opMsg.GuestCount = numberInParty;

            QsrQueue.GetInstance().SendTableOpened(opMsg);
            return true;
        }

        /// <summary>
        /// Sends the same TableCleared message as SetTableCleared, so the two calls produce
        /// identical messages.
        /// </summary>
        public bool UnseatTable(int tableNumber)
        {
            Log.DebugFormat("UnseatTable: Table = {0}", tableNumber);

            var opMsg = new TableClearParam();
            opMsg.TableNumber = tableNumber;

            QsrQueue.GetInstance().SendTableCleared(opMsg);
            return true;
        }

        public bool SetTableCheckPaid(int tableNumber, int checkNumber)
        {
            // Only the table is logged; the check number still goes into the message.
            Log.DebugFormat("SetTableCheckPaid: Table = {0}", tableNumber);

            var opMsg = new TableCheckPaidParam();
            opMsg.TableNumber = tableNumber;
            opMsg.CheckNumber = checkNumber;

            QsrQueue.GetInstance().SendTableCheckPaid(opMsg);
            return true;
        }

        public bool SetTableDirtied(int tableNumber)
        {
            Log.DebugFormat("SetTableDirtied: Table = {0}", tableNumber);

            var opMsg = new TableDirtyParam();
            opMsg.TableNumber = tableNumber;

            QsrQueue.GetInstance().SendTableDirtied(opMsg);
            return true;
        }

        public bool SetTableCleared(int tableNumber)
        {
            Log.DebugFormat("SetTableCleared: Table = {0}", tableNumber);

            var opMsg = new TableClearParam();
            opMsg.TableNumber = tableNumber;

            QsrQueue.GetInstance().SendTableCleared(opMsg);
            return true;
        }

        #endregion
    }
}
