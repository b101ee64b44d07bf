using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AccountLanguages.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AccountLanguages
    {

        /// <summary>
        ///   Field name: "AccountLanguageId"
        /// </summary>
        [DataMember]
        public Guid AccountLanguageId { get; set; }

        /// <summary>
        ///   Field name: "Language"
        /// </summary>
        [DataMember]
        public string Language { get; set; }

        /// <summary>
        ///   Field name: "LanguageCultureName"
        /// </summary>
        [DataMember]
        public string LanguageCultureName { get; set; }
    }
}
