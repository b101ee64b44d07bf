/*
 * Printer model contract whose manufacturer and two escape sequences are held as plain strings.
 * Nothing here parses or validates them, and all six members are serialized.
 */
namespace Renrotec.DAL.DTO.Configuration
{
    using System;

    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a printer model
    /// </summary>
    [DataContract]
    public class PrinterModel
    {
        [DataMember]
        public System.Guid PrinterModelId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string EscapeSequence { get; set; }

        [DataMember]
        public string EscapeSequence2 { get; set; }

    }
}
