using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AdjustmentMenuItemExclusions.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AdjustmentMenuItemExclusions
    {

        /// <summary>
        ///   Field name: "AdjustmentReasonId"
        /// </summary>
        [DataMember]
        public Guid AdjustmentReasonId { get; set; }

        /// <summary>
        ///   Field name: "MenuItemId"
        /// </summary>
        [DataMember]
        public Guid MenuItemId { get; set; }
    }
}
