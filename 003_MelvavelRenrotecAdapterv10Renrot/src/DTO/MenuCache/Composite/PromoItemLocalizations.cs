/*
 * Carries a promo item's text in one language, tied to the language and the item by
 * AccountLanguageId and PromoItemId. The text is a name, a description, general promo text and an
 * external URL, all plain strings.
 */
using System;
using System.ComponentModel;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class PromoItemLocalization
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AccountLanguageId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid PromoItemId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GeneralPromoText { get; set; }
        /// <summary>
        /// Kept as a plain string; nothing here checks that it is a well-formed URL.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ExternalUrl { get; set; }
        
    }
}
