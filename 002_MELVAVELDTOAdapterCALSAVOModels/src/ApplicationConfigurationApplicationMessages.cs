using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ApplicationConfigurationApplicationMessages.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ApplicationConfigurationApplicationMessages
    {

        /// <summary>
        ///   Field name: "ApplicationConfigurationApplicationMessageId"
        /// </summary>
        [DataMember]
        public Guid ApplicationConfigurationApplicationMessageId { get; set; }

        /// <summary>
        ///   Field name: "ApplicationConfigurationId"
        /// </summary>
        [DataMember]
        public Guid ApplicationConfigurationId { get; set; }

        /// <summary>
        ///   Field name: "ApplicationMessageId"
        /// </summary>
        [DataMember]
        public Guid ApplicationMessageId { get; set; }
    }
}
