using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `Area_Gratuity` table.	
    /// </summary>	
    public class AreaGratuity
    {
        #region Properties
        
        /// <summary>
        /// The key is composite, ordered AreaId then GratuityId, so each area and gratuity pair can
        /// appear only once.
        /// </summary>
        [Key, Column(Order = 0)]
        public Guid AreaId { get; set; } // AreaID (Primary key)

        [Key, Column(Order = 1)]
        public Guid GratuityId { get; set; } // GratuityID (Primary key)

        #endregion
    }
}
