using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ApplicationMessages.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ApplicationMessages
    {

        /// <summary>
        ///   Field name: "ApplicationMessageId"
        /// </summary>
        [DataMember]
        public Guid ApplicationMessageId { get; set; }

        /// <summary>
        ///   Field name: "Code"
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        ///   Field name: "Message"
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        ///   Field name: "Locale"
        /// </summary>
        [DataMember]
        public string Locale { get; set; }

        /// <summary>
        ///   Field name: "Description"
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///   Field name: "MessageType_MessageTypeId"
        /// </summary>
        [DataMember]
        public Guid MessageType_MessageTypeId { get; set; }

        /// <summary>
        ///   Field name: "ShortMessage"
        /// </summary>
        [DataMember]
        public string ShortMessage { get; set; }
    }
}
