using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated tax name for one account language, linked to the tax by TaxId. Name is the only
    /// translated field. Without DataMember a property is not serialized by the data contract
    /// serializer.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TaxLocalization
    {
        /// <summary>
        ///     Needed for de-serializer 
        /// </summary>
        public TaxLocalization()
        {
        }

        /// <summary>
        ///     Server table key field
        /// </summary>
        [DataMember]
        public Guid TaxLocalizationId { get; set; }

        /// <summary>
        ///     Foreign Key field to AccountLanguageId
        /// </summary>
        [DataMember]
        public Guid AccountLanguageId { get; set; }

        /// <summary>
        ///     Foreign Key field to TaxId
        /// </summary>
        [DataMember]
        public Guid TaxId { get; set; }

        /// <summary>
        ///     Name
        /// </summary>
        [DataMember]
        public String Name { get; set; }
    }
}
