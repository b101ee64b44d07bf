using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL.EntityFramework
{
    /// <summary>
    /// Record of a site transaction. The int number is the key for the local database, and
    /// CreateDate decides how long the row is kept.
    /// </summary>
    public class SiteTransaction
    {
        //
        // Entity Framework Local Data Model
        //
        /// <summary>
        ///     The transaction number (unique identifier and primary key for the local database).
        /// </summary>
        [Key]
        public int SiteTransactionNumber { get; set; }

        /// <summary>
        ///     The unique identifier for the site the transaction was recorded at.
        /// </summary>
        public Guid SiteId { get; set; }

        /// <summary>
        ///     The unique identifier for the site server the transaction was recorded under.
        /// </summary>
        public Guid? ServerId { get; set; }

        /// <summary>
        ///     The date the transaction was created (used for controlling how long transactions live in the store).
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
