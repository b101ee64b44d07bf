using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `JobAreasAccess` table.	
    /// </summary>	
    [Table("JobAreasAccess")]
    public class JobAreasAccess
    {
        #region Properties

        /// <summary>
        /// The row has its own surrogate key, so the key does not keep a job and area pair unique.
        /// </summary>
        [Required]
        [Key]
        public Guid JobAreasAccessId { get; set; } // JobAreasAccessId (Primary key)

        [Required]
        public Guid JobId { get; set; } // JobId

        [Required]
        public Guid AreaId { get; set; } // AreaId

        #endregion

        #region Associations

        public virtual Area Area { get; set; } // Job_AreasAccess_Area1

        #endregion
    }
}
