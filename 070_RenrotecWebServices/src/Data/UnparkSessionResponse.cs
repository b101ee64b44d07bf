using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.UnavailableItems;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Response for UnparkSessionResponse
    /// </summary>
    [Serializable]
    [DataContract]
    public class UnparkSessionResponse
    {
        /// <summary>
        /// Gets or sets unparked session id
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets ItemsWithInsufficientStocks
        /// </summary>
        [DataMember]
        public ItemsWithInsufficientStocks ItemsWithInsufficientStocks { get; set; }
    }
}
