/*
 * Entity for an operation mode row; Name, Description and EnumName are all required and capped at
 * 150, 255 and 100 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public partial class OperationMode
    {
        public System.Guid OperationModeId { get; set; }
        [Required]
        [StringLength(150)]
        public string Name { get; set; }
        [Required]
        [StringLength(255)]
        public string Description { get; set; }
        [Required]
        [StringLength(100)]
        public string EnumName { get; set; }
        public int ExternalCode { get; set; }
    }
}
