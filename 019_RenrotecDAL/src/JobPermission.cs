using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `Job_Permission` table.	
    /// </summary>	
    public class JobPermission
    {
        #region Properties

        /// <summary>
        /// The row has its own id. JobId and PermissionId are required columns but not part of the
        /// key.
        /// </summary>
        [Required]
        public Guid JobPermissionId { get; set; } // JobPermissionID (Primary key)

        [Required]
        public Guid JobId { get; set; } // JobID

        [Required]
        public Guid PermissionId { get; set; } // PermissionID

        #endregion

        #region Associations

        public virtual Permission Permission { get; set; } // FK_Job_Permission_Permission

        #endregion
    }
}
