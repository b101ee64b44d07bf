using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ComboQualifierUpcharges.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComboQualifierUpcharges
    {

        /// <summary>
        ///   Field name: "ComboQualifierUpchargeId"
        /// </summary>
        [DataMember]
        public Guid ComboQualifierUpchargeId { get; set; }

        /// <summary>
        ///   Field name: "Name"
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///   Field name: "MenuItemId"
        /// </summary>
        [DataMember]
        public Guid MenuItemId { get; set; }

        /// <summary>
        ///   Field name: "QualifierId"
        /// </summary>
        [DataMember]
        public Guid QualifierId { get; set; }
    }
}
