using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-Combos.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class Combos
    {

        /// <summary>
        ///   Field name: "ComboId"
        /// </summary>
        [DataMember]
        public Guid ComboId { get; set; }

        /// <summary>
        ///   Field name: "MenuItemId"
        /// </summary>
        [DataMember]
        public Guid MenuItemId { get; set; }

        /// <summary>
        ///   Field name: "ComboTypeId"
        /// </summary>
        [DataMember]
        public int ComboTypeId { get; set; }

        /// <summary>
        ///   Field name: "AdjustmentReasonId"
        /// </summary>
        [DataMember]
        public Guid AdjustmentReasonId { get; set; }

        /// <summary>
        ///   Field name: "Active"
        /// </summary>
        [DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// Assign a combo+trigger menu item to each upcharge item
        /// </summary>
        [DataMember]
        public bool ApplyAsMenuItemDiscounts { get; set; }

        /// <summary>
        /// Nullable bool, so there are three states. Null, meaning not set, stays distinct from
        /// false across the exchange.
        /// </summary>
        [DataMember]
        public bool? BypassComboLast { get; set; }

        /// <summary>
        /// Indicates how to enforce upcharge prices between quantifiers in this combo
        /// 0 - NoRestriction
        /// 1 - QualifierPriceLessThanOrEqualToLaterQualifiers
        /// 2 - QualifierPriceMustBeEqualToLaterQualifiers
        /// </summary>
        [DataMember]
        public int? QualifierPriceEnforcement { get; set; }

        /// <summary>
        /// Allows this combo instance to qualify without price triggering on selection of item.
        /// </summary>
        [DataMember]
        public bool IsAutoComboEnabled { get; set; }

        /// <summary>
        /// Allows this combo instance to walk through qualifers like a SLU.
        /// </summary>
        [DataMember]
        public bool IsWalkThroughComboEnabled { get; set; }

        /// <summary>
        /// Allows this combo instance to qualify at checkout in the staff ui.
        /// </summary>
        [DataMember]
        public bool IsAutoComboInStaffUI { get; set; }
    }
}
