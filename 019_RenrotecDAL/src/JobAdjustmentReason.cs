using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `Job_AdjustmentReason` table.	
    /// </summary>	
    public class JobAdjustmentReason
    {
        #region Properties

        /// <summary>
        /// The key is composite, ordered JobId then AdjustmentReasonId, so there is one row per job
        /// and reason pair.
        /// </summary>
        [Key, Column(Order = 0)]
        [Required]
        public Guid JobId { get; set; } // JobID (Primary key)

        [Key, Column(Order = 1)]
        [Required]
        public Guid AdjustmentReasonId { get; set; } // AdjustmentReasonID (Primary key)

        #endregion
    }
}
