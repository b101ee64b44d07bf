/*
 * Entity for a scale row with an optional name of up to 50 characters, a ComPort integer, a unit
 * label and a disabled flag, linked to Device rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public partial class Scale
    {
        public System.Guid ScaleId { get; set; }
        [StringLength(50)]
        public string Name { get; set; }
        public int ComPort { get; set; }
        public string UnitOfMeasureLabel { get; set; }
        public bool Disabled { get; set; }
        public virtual ICollection<Device> Devices { get; set; }
    }
}
