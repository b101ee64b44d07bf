using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    public class AreaLocationRouteOverride
    {
        /// <summary>
        /// Composite key with AreaId first, then IntendedRouteLocationId, so at most one override
        /// exists per area and intended location.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public Guid AreaId { get; set; }

        [Key]
        [Column(Order = 1)]
        public Guid IntendedRouteLocationId { get; set; }
        /// <summary>
        /// Null means there is no override target for the pair.
        /// </summary>
        public Guid? OverrideRouteLocationId { get; set; }
    }
}
