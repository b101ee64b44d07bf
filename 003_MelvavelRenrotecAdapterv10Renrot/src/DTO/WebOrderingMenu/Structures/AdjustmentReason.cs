/*
 * Describes one adjustment reason as a data contract: ids for the reason and its type, an int type
 * code, a barcode, a description, a nullable external code and a decimal default amount. Its flags
 * cover percentage, a user-definable amount, check or item scope, inclusion in gross sales, and
 * program or system origin. AdjustmentReasons groups these records into comps, discounts, voids
 * and a single tax-exempt reason.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures {
    using System;
    using System.Runtime.Serialization;
    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu;


    [SerializableAttribute()]
    [DataContractAttribute()]
    public class AdjustmentReason {        
        [DataMemberAttribute()]
        public System.Guid AdjustmentReasonId {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public System.Guid AdjustmentTypeId {
            get;
            set;
        }
        
        /// <summary>
        /// The type appears twice, once as a Guid id and once as an int code, and each is
        /// serialized on its own.
        /// </summary>
        [DataMemberAttribute()]
        public int AdjustmentType {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool AllowUserDefinableAmount {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string Barcode {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool CheckApplicable {
            get;
            set;
        }
        
        /// <summary>
        /// Decimal, so an amount such as 2.50 is exact; IsPercentage is a separate flag, and the
        /// number is stored the same way whatever that flag says.
        /// </summary>
        [DataMemberAttribute()]
        public decimal DefaultAmount {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string Description {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public Nullable<int> ExternalCode {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool IncludeItemsInGrossSales {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool IsPercentage {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool IsProgramAdjustment {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool IsSystemGenerated {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool ItemApplicable {
            get;
            set;
        }
    }
}
