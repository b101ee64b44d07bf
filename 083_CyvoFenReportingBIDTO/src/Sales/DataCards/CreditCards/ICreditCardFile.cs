/*
 * Describes a payment card stored on file for the owner given by OwnerId, with number, brand,
 * expiry and cardholder name as strings, and dates for when the file was created, stops being
 * valid and was deleted.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.CreditCards
{
    public interface ICreditCardFile
    {
        [DataMember]
        Guid CreditCardFileId { get; set; }

        [DataMember]
        Guid OwnerId { get; set; }

        [DataMember]
        string CardNumber { get; set; }

        [DataMember]
        string CardBrand { get; set; }

        [DataMember]
        string ExpirationMonth { get; set; }

        [DataMember]
        string ExpirationYear { get; set; }

        [DataMember]
        string FirstName { get; set; }

        [DataMember]
        string LastName { get; set; }

        [DataMember]
        string PayerId { get; set; }

        [DataMember]
        string Span { get; set; }

        [DataMember]
        DateTimeOffset FileCreatedOn { get; set; }

        /// <summary>
        /// Null here and in FileDeletedOn means no such date is recorded.
        /// </summary>
        [DataMember]
        DateTimeOffset? FileValidUntil { get; set; }

        [DataMember]
        DateTimeOffset? FileDeletedOn { get; set; }

    }
}
