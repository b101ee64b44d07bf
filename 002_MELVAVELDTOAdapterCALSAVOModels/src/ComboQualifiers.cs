using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ComboQualifiers.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComboQualifiers
    {

        /// <summary>
        ///   Field name: "QualifierId"
        /// </summary>
        [DataMember]
        public Guid QualifierId { get; set; }

        /// <summary>
        ///   Field name: "ComboId"
        /// </summary>
        [DataMember]
        public Guid ComboId { get; set; }

        /// <summary>
        ///   Field name: "Priority"
        /// </summary>
        [DataMember]
        public int? Priority { get; set; }

        /// <summary>
        ///   Field name: "Name"
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///   Field name: "OrderItemQuantityRequired"
        /// </summary>
        [DataMember]
        public int OrderItemQuantityRequired { get; set; }

        /// <summary>
        ///   Field name: "OrderItemDollarAmountRequired"
        /// </summary>
        [DataMember]
        public decimal? OrderItemDollarAmountRequired { get; set; }

        /// <summary>
        ///   Field name: "IsForQualificationOnly"
        /// </summary>
        [DataMember]
        public bool? IsForQualificationOnly { get; set; }
    }
}
