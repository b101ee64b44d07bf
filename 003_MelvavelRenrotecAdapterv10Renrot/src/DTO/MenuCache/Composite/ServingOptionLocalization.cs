/*
 * Carries the name and description of one serving option in one account language. All four
 * properties are DataMember-marked for contract serialization, and the class is also Serializable.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ServingOptionLocalization
    {
        /// <summary>
        /// AccountLanguageId and ServingOptionId together pick one translation.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AccountLanguageId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ServingOptionId { get; set; }
        /// <summary>
        /// No length or null rule applies to Name or Description here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
    }
}
