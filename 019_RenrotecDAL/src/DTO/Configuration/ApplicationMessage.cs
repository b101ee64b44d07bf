/*
 * Data contracts for messages tied to an application configuration. Message links a configuration
 * to an ApplicationMessage through Guid keys. Only the nested ApplicationMessage crosses the wire,
 * carrying its code, text, description and MessageType.
 */
namespace Renrotec.DAL.DTO.Configuration
{
    using System;

    using System.Runtime.Serialization;

    /// <summary>
    /// A data transfer object representing a type of message
    /// </summary>
    [DataContract]
    public class Message
    {
        /// <summary>
        /// None of these three keys is a DataMember, so the data contract serializer leaves them
        /// out.
        /// </summary>
        public Guid ApplicationConfigurationApplicationMessageId { get; set; }       // ApplicationConfigurationApplicationMessageId is the primary key
        public Guid ApplicationConfigurationId { get; set; }
        public Guid ApplicationMessageId { get; set; }

        [DataMember]
        public ApplicationMessage ApplicationMessage { get; set; }
    };

    [DataContract]
    public class ApplicationMessage
    {
        public Guid ApplicationMessageId { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public MessageType MessageType { get; set; }
    };

}
