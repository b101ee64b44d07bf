/*
 * Carries a site's name and postal address in one language, identified by AccountLanguageId, as
 * serializable strings. Unlike the other localization rows here, it has no Guid for the entity it
 * localizes, so nothing in the row itself says which site it belongs to.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class SiteLocalization
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AccountLanguageId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address1 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address2 { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string City { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string State { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Zip { get; set; }
        /// <summary>
        /// Free text, like the other address parts; no format is enforced.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CountryCode { get; set; }
        
    }
}
