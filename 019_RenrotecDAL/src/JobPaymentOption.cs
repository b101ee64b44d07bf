using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `Job_PaymentOption` table.	
    /// </summary>	
    public class JobPaymentOption
    {
        #region Properties

        /// <summary>
        /// The row has its own key besides JobId and PaymentOptionId, so the key does not keep that
        /// pair unique.
        /// </summary>
        [Required]
        public Guid JobPaymentOptionId { get; set; } // JobPaymentOptionID (Primary key)

        [Required]
        public Guid JobId { get; set; } // JobID

        [Required]
        public Guid PaymentOptionId { get; set; } // PaymentOptionID

        #endregion

        #region Associations

        public virtual Job Job { get; set; } // FK_Job_PaymentOption1

        public virtual PaymentOption PaymentOption { get; set; } // FK_Job_PaymentOption2

        #endregion
    }
}
