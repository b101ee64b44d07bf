/*
 * Lookup row for a kitchen destination display mode: a required Name and EnumName of at most 50
 * characters each, an optional Description of up to 100 characters, and a non-nullable integer
 * ExternalCode.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public class KitchenDestinationDisplayMode
    {
        public System.Guid KitchenDestinationDisplayModeId { get; set; }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Description { get; set; }
        [Required]
        [StringLength(50)]
        public string EnumName { get; set; }
        public int ExternalCode { get; set; }
    }
}
