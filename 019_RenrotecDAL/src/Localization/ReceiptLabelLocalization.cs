using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Receipt label translation for one account language, keyed by the AppId string. A lookup
    /// therefore needs both the language and the AppId. Properties without DataMember are not sent
    /// by the data contract serializer.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ReceiptLabelLocalization
    {
        /// <summary>
        ///     Needed for de-serializer 
        /// </summary>
        public ReceiptLabelLocalization()
        {
        }

        /// <summary>
        ///     Server table key field
        /// </summary>
        [DataMember]
        public Guid ReceiptLabelLocalizationId { get; set; }

        /// <summary>
        ///     Foreign Key field to AccountLanguageId
        /// </summary>
        [DataMember]
        public Guid AccountLanguageId { get; set; }

        /// <summary>
        ///     App Id
        /// </summary>
        [DataMember]
        public String AppId { get; set; }

        /// <summary>
        ///     Localization
        /// </summary>
        [DataMember]
        public String Localization { get; set; }
    }
}
