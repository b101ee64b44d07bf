using System;

namespace Renrotec.DAL.EntityFramework
{
    /// <summary>
    /// Daily session for a site and business date. SessionData holds serialized bytes that the
    /// database does not interpret, so only the Guid and date columns can be used in filters.
    /// </summary>
    public class DailySession
    {
        //
        // Entity Framework Local Data Model
        //
        /// <summary>
        ///     The unique identifier for the daily session.
        /// </summary>
        public Guid DailySessionId { get; set; }

        /// <summary>
        ///     The unique identifier for the site the daily session was recorded at.
        /// </summary>
        public Guid SiteId { get; set; }

        /// <summary>
        ///     The unique identifier for the site server the daily session was recorded under.
        /// </summary>
        public Guid SiteServerId { get; set; }

        /// <summary>
        ///     The business date, (month/day/year).
        /// </summary>
        public DateTime BusinessDate { get; set; }

        /// <summary>
        ///     The serialized xml object of daily session data.
        /// </summary>
        public byte[] SessionData { get; set; }
    }
}
