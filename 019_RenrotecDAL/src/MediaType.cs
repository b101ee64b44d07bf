/*
 * Lookup row for a media type with a required ntext Name and Description; it declares no
 * navigation back to the media items that store its key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MediaType
    {
        public MediaType()
        {
        }
        public System.Guid MediaTypeId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
