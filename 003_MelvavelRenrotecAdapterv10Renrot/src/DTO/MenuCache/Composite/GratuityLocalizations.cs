/*
 * Carries a gratuity's name in one language. It is tied to the language and the gratuity by their
 * Guids, and GratuityLocalizations collects these rows into a list.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class GratuityLocalization
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AccountLanguageId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid GratuityId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
    }
}
