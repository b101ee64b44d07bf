using System;

namespace Renrotec.DAL.EntityFramework
{
    /// <summary>
    /// Time card for a pay period, holding serialized time card data. Deleted marks the row as
    /// removed while keeping it in the table.
    /// </summary>
    public class TimeCardSession
    {
        //
        // Entity Framework Local Data Model
        //
        /// <summary>
        ///     The unique identifier for the time card session.
        /// </summary>
        public Guid TimeCardSessionId { get; set; }

        /// <summary>
        ///     The unique identifier for the site the time card session was recorded at.
        /// </summary>
        public Guid SiteId { get; set; }

        /// <summary>
        ///     The unique identifier for the site server the time card session was recorded under.
        /// </summary>
        public Guid SiteServerId { get; set; }

        /// <summary>
        ///     Gets or sets end of the pay period date time.
        /// </summary>
        public DateTime EndOfPeriodDate { get; set; }

        /// <summary>
        ///     The serialized xml object of time card data.
        /// </summary>
        public byte[] TimeCardData { get; set; }

        /// <summary>
        ///     The indication of if the time card session is deleted.
        /// </summary>
        public bool Deleted { get; set; }
    }
}
