using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `LaborCategory` table.	
    /// </summary>	
    public class LaborCategory
    {
        #region Properties

        public Guid LaborCategoryId { get; set; } // LaborCategoryID (Primary key)
        
        /// <summary>
        /// Name carries no length or required constraint here.
        /// </summary>
        public string Name { get; set; } // Name

        #endregion
    }
}
