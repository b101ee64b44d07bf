using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL.EntityFramework
{
    /// <summary>
    /// Time punch for a user. PunchData is Required, so Entity Framework validation rejects a save
    /// when it is null.
    /// </summary>
    public class Punch
    {
        //
        // Entity Framework Local Data Model
        //
        /// <summary>
        ///     The unique identifier for the punch.
        /// </summary>
        public Guid PunchId { get; set; }

        /// <summary>
        ///     The unique identifier for the site the punch was recorded at.
        /// </summary>
        public Guid SiteId { get; set; }

        /// <summary>
        ///     The unique identifier for the site server the punch was recorded under.
        /// </summary>
        public Guid SiteServerId { get; set; }

        /// <summary>
        ///     The unique identifier for the user of the punch.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        ///     Gets or sets the punch date and time.
        /// </summary>
        public DateTime PunchDateTime { get; set; }

        /// <summary>
        ///     The serialized xml object of punch data.
        /// </summary>
        [Required]
        public byte[] PunchData { get; set; }

        /// <summary>
        ///     The indication of if the punch is deleted.
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether has adjustments declined.
        /// </summary>
        public bool HasAdjustmentsDeclined { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether has adjustments unacknowledged.
        /// </summary>
        public bool HasAdjustmentsUnacknowledged { get; set; }

        /// <summary>
        ///     Gets or sets the last modified date and time for tracking changes.
        /// </summary>
        public DateTime? LastModifiedDateTime { get; set; }
    }
}
