/*
 * Describes a combo that can be offered on an order: combo and menu item ids, an optional seat,
 * the qualifiers to meet, linked program ids, and auto-combo settings. It carries only
 * DataContract, not Serializable.
 */
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [DataContract]
    public class AvailableCombo
    {
        /// <summary>
        /// The qualifier and program lists start empty. The nullable settings and AdjustmentReason
        /// stay null unless they are set.
        /// </summary>
        public AvailableCombo()
        {
            Qualifiers = new List<ComboQualifier>();
            ProgramIds = new List<Guid>();
        }

        [DataMember]
        public Guid ComboId { get; set; }
        [DataMember]
        public Guid MenuItemId { get; set; }
        [DataMember]
        public int? SeatNumber { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public List<ComboQualifier> Qualifiers { get; set; }
        [DataMember]
        public string BarCode { get; set; }
        [DataMember]
        public List<Guid> ProgramIds { get; set; }
        /// <summary>
        /// This flag is nullable, so "not specified" can be told apart from false.
        /// </summary>
        [DataMember]
        public bool? BypassComboLast { get; set; }
        [DataMember]
        public int? QualifierPriceEnforcement { get; set; }
        [DataMember]
        public AdjustmentReason AdjustmentReason { get; set; }
        [DataMember]
        public bool IsAutoComboEnabled { get; set; }
        [DataMember]
        public bool IsAutoComboInStaffUI { get; set; }
    }
}
