/*
 * Data-contract shape of the ordering customer's contact and address details. All members are
 * plain strings under snake_case wire names, and each is left out of the output when null.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    [Serializable]
    [DataContract]
    public class ChowlyOrderPayloadCustomer
    {
        /// <summary>
        /// No member is required by the contract. Any member may be null, and nothing here checks
        /// phone or email formats.
        /// </summary>
        [DataMember(Name = "name",
            EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "phone",
            EmitDefaultValue = false)]
        public string Phone { get; set; }

        [DataMember(Name = "email",
            EmitDefaultValue = false)]
        public string Email{ get; set; }

        [DataMember(Name = "address1",
            EmitDefaultValue = false)]
        public string Address1 { get; set; }

        [DataMember(Name = "address2",
            EmitDefaultValue = false)]
        public string Address2 { get; set; }

        [DataMember(Name = "city",
            EmitDefaultValue = false)]
        public string City { get; set; }

        [DataMember(Name = "zip",
            EmitDefaultValue = false)]
        public string Zip { get; set; }

        [DataMember(Name = "special_instructions",
            EmitDefaultValue = false)]
        public string SpecialInstructions { get; set; }
    }
}
