/*
 * Describes a device and what hangs off it: its configurations, locations, printers, scale,
 * jukebox and auto-log-off settings, backup server and version numbers. Only members marked
 * DataMember are written by the data contract serializer. The configuration ids, NICs, area,
 * payment and customer display ids and the drawer flag stay with whoever fills the object.
 */
namespace Renrotec.DAL.DTO.Configuration
{
    using System;
    using System.Collections.Generic;

    using System.Runtime.Serialization;
    
    [DataContract]
    public class Device
    {
        [DataMember]
        public System.Guid DeviceId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Disabled { get; set; }

        /// <summary>
        /// Key of DeviceConfiguration. It is not a DataMember, so a receiver gets the nested object
        /// but not this id.
        /// </summary>
        public System.Guid DeviceConfgurationId { get; set; }

        public System.Guid ApplicationConfgurationId { get; set; }

        [DataMember]
        public DeviceConfiguration DeviceConfiguration { get; set; }

        [DataMember]
        public ApplicationConfiguration ApplicationConfiguration { get; set; }

        [DataMember]
        public System.Collections.Generic.ICollection<DeviceLocation> DeviceLocations { get; set; }

        [DataMember]
        public Jukebox JukeboxConfiguration { get; set; }

        [DataMember]
        public AutoLogOff AutoLogOffConfiguration { get; set; }

        [DataMember]
        public Scale Scale { get; set; }

        [DataMember]
        public bool ExternalCardReader { get; set; }

        public ICollection<DeviceNic> DeviceNics { get; set; }

        public Area Area { get; set; }

        /// <summary>
        /// Nullable, so null means no id is held. Like the next two members, it is not serialized.
        /// </summary>
        public System.Guid? PaymentDeviceId { get; set; }
        
        public Guid? CustomerDisplayId { get; set; }
        
        public bool EnableDrawerAssignment { get; set; }

        
        /// <summary>
        /// The PrinterId refers to the main (default) receipt Printer.
        /// A device might have multiple printers such as 1) MenuPrinter for printing menu and 2) printer 1 and2 for red print and black Print.
        /// </summary>
        [DataMember]
        public System.Guid? PrinterId { get; set; }

        [DataMember]
        public BackupServer BackupServer { get; set; }

        [DataMember]
        public int ApiVersion { get; set; }

        [DataMember]
        public ICollection<DeviceAlternateLocation> AlternateLocations { get; set; }

        /// <summary>
        /// A single DeviceAlternateLocation kept apart from AlternateLocations. Nothing here keeps
        /// it a member of that collection.
        /// </summary>
        [DataMember]
        public DeviceAlternateLocation DefaultLocation { get; set; }

        [DataMember]
        public int TaxCalcVersion { get; set; }

        [DataMember]
        public List<Guid> CustomerDisplayDeviceIds { get; set; }
    }
}
