/*
 * Entity for a scanner row with a name, a ComPort integer and a disabled flag, linked to Device
 * rows.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.DAL
{
    public partial class Scanner
    {
        public Scanner()
        {
            // Devices starts as an empty List rather than a HashSet; either way it is non-null on
            // a new scanner.
            this.Devices = new List<Device>();
        }

        public System.Guid ScannerId { get; set; }
        public string Name { get; set; }
        public int ComPort { get; set; }
        public bool Disabled { get; set; }
        public virtual ICollection<Device> Devices { get; set; }
    }
}
