/*
 * Lookup row for a kitchen display mode with the same fields as the destination variant: a
 * 50-character Name and EnumName, a 100-character Description and an integer ExternalCode. It adds
 * the Areas that reference it, in a collection the constructor starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public class KitchenDisplayMode
    {
        public KitchenDisplayMode()
        {
            this.Areas = new HashSet<Area>();
        }
    
        public System.Guid KitchenDisplayModeId { get; set; }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Description { get; set; }
        [Required]
        [StringLength(50)]
        public string EnumName { get; set; }
        public int ExternalCode { get; set; }
    
        public virtual ICollection<Area> Areas { get; set; }
    }
}
