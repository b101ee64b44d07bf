/*
 * Data contracts for passenger accounts that use three-letter member names on the wire. Each
 * DateTime is kept alongside a string property that carries it in Formats.DateTimeFormat.
 * PostingPassengerAccount adds posting identifiers, and PostingResponseMessage fills its members
 * by matching the first three characters of each serialized entry name.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    public class PassengerAccount
    {
        [DataMember(Name = "ACI")]
        public int AccountId { get; set; }

        [DataMember(Name = "ACT")]
        public AccountType AccountType { get; set; }

        [DataMember(Name = "ENB")]
        public bool Enabled { get; set; }

        [DataMember(Name = "NAM")]
        public string Name { get; set; }

        [DataMember(Name = "CAB")]
        public string CabinNumber { get; set; }

        [DataMember(Name = "DOB")]
        public DateTime DateOfBirth { get; set; }

        /// <summary>
        /// These three parts carry no short name, so they go by their property names; nothing here
        /// keeps them in step with DateOfBirth.
        /// </summary>
        [DataMember]
        public int DateOfBirthMonth { get; set; }

        [DataMember]
        public int DateOfBirthDay { get; set; }

        [DataMember]
        public int DateOfBirthYear { get; set; }

        [DataMember(Name = "EML")]
        public string Email { get; set; }

        [DataMember(Name = "BAL")]
        public decimal Balance { get; set; }

        [DataMember(Name = "FST")]
        public string FirstName { get; set; }

        [DataMember(Name = "LST")]
        public string LastName { get; set; }

        [DataMember(Name = "TTL")]
        public string Title { get; set; }

        [DataMember(Name = "GND")]
        public Gender Gender { get; set; }

        [DataMember(Name = "ADD")]
        public string Address1 { get; set; }

        [DataMember(Name = "STR")]
        public string Address2 { get; set; }

        [DataMember(Name = "CTY")]
        public string City { get; set; }

        [DataMember(Name = "ZIP")]
        public string Zip { get; set; }

        [DataMember(Name = "CTR")]
        public string CountryCode { get; set; }

        [DataMember(Name = "TEL")]
        public string Phone { get; set; }

        [DataMember(Name = "MIN")]
        public bool Minor { get; set; }

        [DataMember(Name = "STA")]
        public ReservationStatus ReservationStatus { get; set; }

        [DataMember(Name = "BCC")]
        public string OnBoardCabinCard { get; set; }

        /// <summary>
        /// Not a data member itself; EmbarkationDateString below carries it.
        /// </summary>
        public DateTime EmbarkationDate { get; set; }

        /// <summary>
        /// The getter formats with the current culture while the setter parses with the invariant
        /// culture, and ParseExact throws unless the text matches the format exactly.
        /// </summary>
        [DataMember(Name = "EMB")]
        public string EmbarkationDateString { get { return this.EmbarkationDate.ToString(Formats.DateTimeFormat); } set { this.EmbarkationDate = DateTime.ParseExact(value, Formats.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture); } }

        public DateTime DisembarkationDate { get; set; }

        /// <summary>
        /// Works like EmbarkationDateString, for the disembarkation date.
        /// </summary>
        [DataMember(Name = "DIS")]
        public string DisembarkationDateString { get { return this.DisembarkationDate.ToString(Formats.DateTimeFormat); } set { this.DisembarkationDate = DateTime.ParseExact(value, Formats.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture); } }

    }

    /// <summary>
    /// The account form used inside posting responses, adding the transaction and posting ids, the
    /// original account id and the cruise id.
    /// </summary>
    public class PostingPassengerAccount : PassengerAccount
    {

        [DataMember(Name = "PTI")]
        public int PostingTransactionId { get; set; }

        [DataMember(Name = "POI")]
        public string PostingId { get; set; }

        [DataMember(Name = "OCI")]
        public string OriginalAccountId { get; set; }

        [DataMember(Name = "CRU")]
        public double CruiseId { get; set; }
    }
}
