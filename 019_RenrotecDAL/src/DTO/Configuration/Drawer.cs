/*
 * Describes a cash drawer by id, name, number and active flag, with an optional link to a printer.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class Drawer
    {
        [DataMember]
        public Guid DrawerId { get; set; }

        /// <summary>
        /// Null means no printer; the Printer object below is set separately and nothing here keeps
        /// it matching PrinterId.
        /// </summary>
        [DataMember]
        public Guid? PrinterId { get; set; }

        [DataMember]
        public string DrawerName { get; set; }

        [DataMember]
        public int DrawerNumber { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public Printer Printer { get; set; }
    }
}
