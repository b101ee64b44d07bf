/*
 * Entity for one coin dispenser, with its name, port number and disabled flag, plus a collection
 * of devices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Coin dispenser attached to a device port.
    /// </summary>
    public class CoinDispenser
    {
        public System.Guid CoinDispenserId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        public int ComPort { get; set; }
        public bool Disabled { get; set; }
        /// <summary>
        /// The class has no constructor, so this collection is null on a new instance until it is
        /// assigned or loaded.
        /// </summary>
        public virtual ICollection<Device> Devices { get; set; }
    }
}
