using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.UnavailableItems;

namespace Renrotec.DAL.Responses
{
    /// <summary>
    /// The move or copy pre-order to location response.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MoveOrCopyPreOrderToLocationResponse
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets the list of items with insufficient stock upon copy or move
        /// </summary>
        [DataMember]
        public ItemsWithInsufficientStocks ItemsWithInsufficientStocks { get; set; }
    }
}
