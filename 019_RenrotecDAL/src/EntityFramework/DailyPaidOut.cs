using System;

namespace Renrotec.DAL.EntityFramework
{
    /// <summary>
    /// Daily paid-outs for a site and business date. PaidOutData holds serialized bytes that the
    /// database does not interpret, so only the Guid and date columns can be used in filters.
    /// </summary>
    public class DailyPaidOut
    {
        //
        // Entity Framework Local Data Model
        //
        /// <summary>
        ///     The unique identifier for the daily paid out.
        /// </summary>
        public Guid DailyPaidOutId { get; set; }

        /// <summary>
        ///     The unique identifier for the site the daily paid out was recorded at.
        /// </summary>
        public Guid SiteId { get; set; }

        /// <summary>
        ///     The unique identifier for the site server the daily paid out was recorded under.
        /// </summary>
        public Guid SiteServerId { get; set; }

        /// <summary>
        ///     The business date, (month/day/year).
        /// </summary>
        public DateTime BusinessDate { get; set; }

        /// <summary>
        ///     The serialized xml object of daily paid out data.
        /// </summary>
        public byte[] PaidOutData { get; set; }
    }
}
