/*
 * Returns a card operation's success flag, card number, result text, optional stored value balance
 * and program enrollments.
 */
using Renrotec.DAL.DTO.Customer;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
    [DataContract]
    public class CompCardTransactionResponse
    {
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string CardNumber { get; set; }

        [DataMember]
        public string Description { get; set; }  //description of the result

        [DataMember]
        public decimal? StoredValueBalance { get; set; }

        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollments { get; set; }

        /// <summary>
        /// The list starts empty here, but a data-contract serializer skips this constructor, so a
        /// received response lacking the member has a null list.
        /// </summary>
        public CompCardTransactionResponse()
        {
            ProgramEnrollments = new List<ProgramEnrollment>();
        }
    }
}
