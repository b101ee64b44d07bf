using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.UnavailableItems;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Response for RetrieveAdvanceOrderBySessionIdResponse
    /// </summary>
    [Serializable]
    [DataContract]
    public class RetrieveAdvanceOrderBySessionIdResponse
    {
        /// <summary>
        /// Gets or sets the session's location id
        /// </summary>
        [DataMember]
        public Guid LocationId { get; set; }

        /// <summary>
        /// Gets or sets ItemsWithInsufficientStocks
        /// </summary>
        [DataMember]
        public ItemsWithInsufficientStocks ItemsWithInsufficientStocks { get; set; }
    }
}
