/*
 * Combined result of adding a check and submitting its items with a combo check. It bundles the
 * submit outcome, the checks and the available combos.
 */
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class AddCheckAndSubmitItemsWithComboCheckResponse
    {
        public AddCheckAndSubmitItemsWithComboCheckResponse()
        {
            // A response that is never filled in reports failure. ErrorMessage and the nested
            // results stay null unless they are assigned.
            IsSuccess = false;
        }

        [DataMember]
        public bool IsSuccess { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public AddCheckOrderItemsResponse AddItemsToCheckAndSubmitResponse { get; set; }

        [DataMember]
        public ICollection<Check> RequestChecksResponse { get; set; }

        [DataMember]
        public List<AvailableCombo> GetAvailableCombosWithBypassResponse { get; set; }

    }    
}
