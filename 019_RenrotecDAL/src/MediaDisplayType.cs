/*
 * Lookup row for a media display type with a required ntext Name and Description. It holds the
 * ComponentCategoryMediaItem rows that use it in a collection the constructor starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MediaDisplayType
    {
        public MediaDisplayType()
        {
            this.ComponentCategoryMediaItems = new HashSet<ComponentCategoryMediaItem>();
        }
        public System.Guid MediaDisplayTypeId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        public virtual ICollection<ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; set; }
    }
}
