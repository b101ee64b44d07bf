/*
 * Names a listener type with a required ntext Name and an optional ntext Description, and collects
 * the Devices linked to it; the constructor starts that collection empty so devices can be added
 * at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public  class ListenerType
    {
        public ListenerType()
        {
            this.Devices = new HashSet<Device>();
        }
        public System.Guid ListenerTypeId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public virtual ICollection<Device> Devices { get; set; }
    }
}
