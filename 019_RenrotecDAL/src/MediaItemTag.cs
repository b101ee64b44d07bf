/*
 * Attaches one free-text tag to a MediaItem; several rows sharing a MediaItemId give an item
 * several tags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MediaItemTag
    {
        public MediaItemTag()
        {
        }
        public System.Guid MediaItemTagId { get; set; }
        public System.Guid MediaItemId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Tag { get; set; }
        public virtual MediaItem MediaItem { get; set; }
    }
}
