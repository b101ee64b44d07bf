/*
 * A printer at a location. Only the optional model id and its own key are serialized; LocationId,
 * PrinterName and Disabled are left out.
 */
namespace Renrotec.DAL.DTO.Configuration
{
    using System;

    using System.Runtime.Serialization;
    
    [DataContract]
    public class LocationPrinter
    {
        [DataMember]
        public Guid? PrinterModelId { get; set; }

        [DataMember]
        public Guid LocationPrinterId { get; set; }


        public Guid LocationId { get; set; }

        public string PrinterName { get; set; }


        public bool Disabled { get; set; }
    }
}
