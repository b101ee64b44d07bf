using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AdjustmentReasonTaxes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AdjustmentReasonTaxes
    {

        /// <summary>
        ///   Field name: "AdjustmentReasonTaxId"
        /// </summary>
        [DataMember]
        public Guid AdjustmentReasonTaxId { get; set; }

        /// <summary>
        ///   Field name: "AdjustmentReasonId"
        /// </summary>
        [DataMember]
        public Guid AdjustmentReasonId { get; set; }

        /// <summary>
        ///   Field name: "TaxId"
        /// </summary>
        [DataMember]
        public Guid TaxId { get; set; }
    }
}
