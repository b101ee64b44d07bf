/*
 * Describes a qualifier by id and name. It holds a required order item quantity, an optional
 * dollar amount, the menu item ids it covers, a combo flag, and an optional flag for qualification
 * only.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class Qualifier
    {
        /// <summary>
        /// The constructor starts MenuItemIds as an empty list, so ids can be added at once.
        /// DataContractSerializer skips constructors, so a payload that lacks this member leaves
        /// the list null.
        /// </summary>
        public Qualifier()
        {
            MenuItemIds = new List<Guid>();
        }

	    [System.Runtime.Serialization.DataMemberAttribute()]	
	    public System.Guid QualifierId {get; set;}
	      
	    [System.Runtime.Serialization.DataMemberAttribute()]	
	    public string Name {get; set;}
	      
	    [System.Runtime.Serialization.DataMemberAttribute()]	
	    public int OrderItemQuantityRequired {get; set;}
	      
	    [System.Runtime.Serialization.DataMemberAttribute()]	
	    public Nullable<decimal> OrderItemDollarAmountRequired {get; set;}
	      
	    [System.Runtime.Serialization.DataMemberAttribute()]	
	    public List<System.Guid> MenuItemIds {get; set;}
	      
	    [System.Runtime.Serialization.DataMemberAttribute()]	
	    public bool HasCombo {get; set;}

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> IsForQualificationOnly { get; set; }
    }
}
