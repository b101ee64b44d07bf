/*
 * Carries a tax's name in one language, tied to the tax and the language by their Guids.
 * TaxLocalizations gathers these rows into a serializable list.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class TaxLocalization
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AccountLanguageId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TaxId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
    }
}
