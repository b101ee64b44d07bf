/*
 * Maps one function record with a Guid key, two required ntext text fields and an integer code. It
 * links the function to any number of PermissionFunction rows through a collection that the
 * constructor starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class Function
    {
        public Function()
        {
            this.PermissionFunctions = new HashSet<PermissionFunction>();
        }
        public System.Guid FunctionId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        public int FunctionCode { get; set; }
        public virtual ICollection<PermissionFunction> PermissionFunctions { get; set; }
    }
}
