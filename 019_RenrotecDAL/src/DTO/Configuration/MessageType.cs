namespace Renrotec.DAL.DTO.Configuration
{
    using System;

    using System.Runtime.Serialization;
    
    /// <summary>
    /// A data transfer object representing a type of message
    /// </summary>
    [DataContract]
    public class MessageType
    {
            /// <summary>
            /// Free-form text. No fixed set of values is enforced here.
            /// </summary>
            [DataMember]
            public string Type { get; set; }
    };

}
