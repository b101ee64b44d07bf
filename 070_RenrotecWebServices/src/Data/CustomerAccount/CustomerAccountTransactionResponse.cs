/*
 * Data contract that returns the outcome of a customer account transaction: the account and
 * customer involved, an error type, a numeric code with text, and a success flag. The constructor
 * stamps the creation time.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.WebServices.Data.CustomerAccount
{
    [Serializable]
    [DataContract]
    public class CustomerAccountTransactionResponse
    {
        public CustomerAccountTransactionResponse()
        {
            // Uses local time, not UTC. DataContractSerializer does not run constructors, so a
            // received copy keeps the timestamp from the message, not from this line.
            Timestamp = DateTime.Now;
        }

        [DataMember]
        public DAL.DTO.Customer.Account AccountInformation { get; set; }

        [DataMember]
        public AccountTransactionErrorType ErrorCode { get; set; }

        [DataMember]
        public int ResponseCode { get; set; }
        
        [DataMember]
        public string ResponseText { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public Customer Customer { get; set; }
    }
}
