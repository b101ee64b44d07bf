namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Implementation of the IExpediteReason interface
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExpediteReason : IExpediteReason
    {
        /// <summary>
        /// Gets or sets the value of the ExpediteReasonId property.
        /// </summary>
        [DataMember]
        public Guid ExpediteReasonId { get; set; }

        /// <summary>
        /// Gets or sets the value of the Description property.
        /// </summary>
        [DataMember]
        public string Description { get; set; }
    }
}
