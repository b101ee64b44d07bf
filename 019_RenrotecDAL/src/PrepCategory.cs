/*
 * Entity for a prep category row that belongs to a course through the required CourseId and is
 * referenced by MenuItemPrepCategory join rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{

    public partial class PrepCategory
    {
        public PrepCategory()
        {
            // An empty set keeps the collection non-null on new instances.
            this.MenuItemPrepCategories = new HashSet<MenuItemPrepCategory>();
        }

        public System.Guid PrepCategoryId { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(200)]
        public string Description { get; set; }
        /// <summary>
        /// ExternalCode is non-nullable, so every category carries an integer code.
        /// </summary>
        public int ExternalCode { get; set; }
        public System.Guid CourseId { get; set; }
    
        public virtual Course Cours { get; set; }
        public virtual ICollection<MenuItemPrepCategory> MenuItemPrepCategories { get; set; }
    }
}
