/*
 * Entity for a mode row with a required name and enum name, each capped at 50 characters, an
 * integer external code, and the areas that refer to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{

    public partial class Mode
    {
        public Mode()
        {
            // An empty set keeps Areas non-null before anything is loaded.
            this.Areas = new HashSet<Area>();
        }

        public System.Guid ModeId { get; set; }

        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(500)]
        public string Description { get; set; }

        [Required]
        [StringLength(50)]
        public string EnumName { get; set; }

        public int ExternalCode { get; set; }
    
        public virtual ICollection<Area> Areas { get; set; }
    }
}
