/*
 * Collects PaymentOptionLocalization rows in one list for serialization. A new instance holds an
 * empty list. SetList swaps in the caller's list without copying, so rows added to that list later
 * appear here too.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class PaymentOptionLocalizations : ICompositeEntity<PaymentOptionLocalization>
    { 
        public PaymentOptionLocalizations()
        {
            this.PaymentOptionLocalization = new List<PaymentOptionLocalization>();
        }
        public void SetList(List<PaymentOptionLocalization> list)
		{
            this.PaymentOptionLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<PaymentOptionLocalization> PaymentOptionLocalization {
            get;
            set;
        }
        
    }
}
