/*
 * Serializable data contract pairing an adjustment reason with a menu item category. It carries no
 * separate row identifier, only the two Guids.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class MenuItemCategoryAdjustmentReasonInclusions
    {
        [DataMember]
        public System.Guid AdjustmentReasonId { get; set; }
        [DataMember]
        public System.Guid MenuItemcategoryId { get; set; }
    }
}
