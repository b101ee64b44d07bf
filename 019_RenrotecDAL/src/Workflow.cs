using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `Workflow` table.	
    /// </summary>	
    public class Workflow
    {
        #region constructor

        /// <summary>
        /// An empty constructor or use a field.
        /// </summary>
        public Workflow()
        {
        }
        #endregion

        #region columns


        public Guid WorkflowId { get; set; } // WorkflowID (Primary key)
        /// <summary>
        /// ntext is a large-text type that SQL Server cannot compare with = or index like nvarchar.
        /// Name and Description must both be non-null.
        /// </summary>
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; } // Name
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; } // Description
        /// <summary>
        /// WorkflowCode may be null.
        /// </summary>
        public int? WorkflowCode { get; set; } // Workflow Code

        #endregion
    }
}
