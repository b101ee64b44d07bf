/*
 * Entity for an order type row that Location and LocationOrderType rows refer to, through two
 * collections that the constructor sets up empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{

    public partial class OrderType
    {
        /// <summary>
        /// Both collections start empty so a new order type can be filled in before it is saved.
        /// </summary>
        public OrderType()
        {
            this.LocationOrderTypes = new HashSet<LocationOrderType>();
            this.Locations = new HashSet<Location>();
        }

        public System.Guid OrderTypeId { get; set; }

        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Description { get; set; }

        [Required]
        [StringLength(50)]
        public string EnumName { get; set; }

        public int ExternalCode { get; set; }

        /// <summary>
        /// EnumValue and ExternalCode are separate integers, and nothing in this class ties one to
        /// the other.
        /// </summary>
        public int EnumValue { get; set; }
    
        public virtual ICollection<LocationOrderType> LocationOrderTypes { get; set; }
        public virtual ICollection<Location> Locations { get; set; }
    }
}
