namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Implementation of the IExpediteDetails interface
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExpediteDetails : IExpediteDetails
    {
        /// <summary>
        /// Gets or sets the value of the ExpediteReason property.
        /// </summary>
        [DataMember]
        public ExpediteReason ExpediteReason { get; set; }

        /// <summary>
        /// Gets or sets the value of the RequestedOn property.
        /// </summary>
        [DataMember]
        public DateTimeOffset RequestedOn { get; set; }

         /// <summary>
        /// Gets or sets the value of the UserId property.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }
    }
}
