using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ComboQualifierUpchargeItems.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComboQualifierUpchargeItems
    {

        /// <summary>
        ///   Field name: "ComboQualifierUpchargeItemId"
        /// </summary>
        [DataMember]
        public Guid ComboQualifierUpchargeItemId { get; set; }

        /// <summary>
        ///   Field name: "ComboQualifierUpchargeId"
        /// </summary>
        [DataMember]
        public Guid ComboQualifierUpchargeId { get; set; }

        /// <summary>
        ///   Field name: "MenuItemId"
        /// </summary>
        [DataMember]
        public Guid MenuItemId { get; set; }
    }
}
