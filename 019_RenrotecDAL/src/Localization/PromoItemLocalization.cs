using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated promo item texts for one account language, tied to the promo item by PromoItemId.
    /// DataContract makes only the DataMember properties travel over WCF, while Serializable allows
    /// binary formatting; keep both attributes when adding fields, and mark new ones DataMember or
    /// they will be dropped.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PromoItemLocalization
    {
        /// <summary>
        ///     Needed for de-serializer 
        /// </summary>
        public PromoItemLocalization()
        {
        }

        /// <summary>
        ///     Server table key field
        /// </summary>
        [DataMember]
        public Guid PromoItemLocalizationId { get; set; }

        /// <summary>
        ///     Foreign Key field to AccountLanguageId
        /// </summary>
        [DataMember]
        public Guid AccountLanguageId { get; set; }

        /// <summary>
        ///     Foreign Key field to PromoItemId
        /// </summary>
        [DataMember]
        public Guid PromoItemId { get; set; }

        /// <summary>
        ///     Name
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        ///     Description
        /// </summary>
        [DataMember]
        public String Description { get; set; }

        /// <summary>
        ///     General Promo Text
        /// </summary>
        [DataMember]
        public String GeneralPromoText { get; set; }

        /// <summary>
        ///     External URL
        /// </summary>
        [DataMember]
        public String ExternalUrl { get; set; }
    }
}
