using System;

namespace Renrotec.DAL.EntityFramework
{
    /// <summary>
    /// Local row for one cashout. The cashout details are kept as serialized bytes in CashoutData,
    /// while the Guid and date columns exist so that rows can be queried without deserializing.
    /// </summary>
    public class Cashout
    {
        //
        // Entity Framework Local Data Model
        //
        /// <summary>
        ///     The unique identifier for this Cashout.
        /// </summary>
        public Guid CashoutId { get; set; }

        /// <summary>
        ///     The unique identifier for the site the Cashout was recorded at.
        /// </summary>
        public Guid SiteId { get; set; }

        /// <summary>
        ///     The unique identifier for the site server the Cashout was recorded under.
        /// </summary>
        public Guid SiteServerId { get; set; }

        /// <summary>
        ///     The unique identifier for the user that performed this Cashout.
        /// </summary>
        public Guid UserId { get; set; }

       
        /// <summary>
        /// Nullable in this model, yet ToDataStoreCashout stores Guid.Empty in place of null, so
        /// rows it creates never hold null here.
        /// </summary>
        public Guid? DrawerId { get; set; }

        /// <summary>
        ///     The unique identifier for the PunchIn relating to the storing of this Cashout.
        /// </summary>
        public Guid PunchInId { get; set; }

        /// <summary>
        ///     The unique identifier for the PunchOut relating to the storing of this Cashout.
        /// </summary>
        public Guid? PunchOutId { get; set; }

        /// <summary>
        ///     Gets or sets the business date the month/day/year)
        /// </summary>
        public DateTime BusinessDate { get; set; }

        /// <summary>
        ///     Gets or sets the serialized xml object of Cashout data.
        /// </summary>
        public byte[] CashoutData { get; set; }

        /// <summary>
        ///     DSR Data
        /// </summary>
        public byte[] DsrData { get; set; }

        /// <summary>
        ///     DSR Data Delta since last reset
        /// </summary>
        public byte[] DsrDataDeltaSinceLastReset { get; set; }

        /// <summary>
        ///     Gets or sets Reset Totals flag
        /// </summary>
        public bool ResetTotals { get; set; }

        /// <summary>
        ///     Gets or sets the last modified date and time for tracking changes.
        /// </summary>
        public DateTime LastModifiedDateTime { get; set; }

        /// <summary>
        /// The enum is mapped as a column. Renumbering its members would change the meaning of rows
        /// already stored.
        /// </summary>
        public Renrotec.DAL.DTO.MoneyManagement.CashoutType CashoutType { get; set; }

        public void UpdateCashoutData(byte[] cashoutData)
        {
            CashoutData = cashoutData;
            LastModifiedDateTime = DateTime.Now;
        }
    }
}
