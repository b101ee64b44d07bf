/*
 * Entity for a sales category row, the parent of MenuItem and ReportingSalesCategoryItem rows.
 * Name is a required string capped at 100 characters, while Description is required ntext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class SalesCategory
    {
        public SalesCategory()
        {
            // Both collections start empty so items can be attached to a new category.
            this.MenuItems = new HashSet<MenuItem>();
            this.ReportingSalesCategoryItems = new HashSet<ReportingSalesCategoryItem>();
        }

        public System.Guid SalesCategoryId { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a category may have no code.
        /// </summary>
        public Nullable<int> ExternalCode { get; set; }

        public bool TipShareCalcExcluded { get; set; }
    
        public virtual ICollection<MenuItem> MenuItems { get; set; }
        public virtual ICollection<ReportingSalesCategoryItem> ReportingSalesCategoryItems { get; set; }
    }
}
