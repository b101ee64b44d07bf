using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Configuration;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Customer
{
    [Serializable]
    [DataContract]
    public class ProgramEnrollment
    {
        /// <summary>
        /// Both expiration lists start empty, with the obsolete one set under a suppressed warning
        /// to stay compatible.
        /// </summary>
        public ProgramEnrollment()
        {
#pragma warning disable 618
            this.ExpirationDetails = new List<ExpirationDetail>();
#pragma warning restore 618
            this.ExpirationDates = new List<ProgramEnrollmentExpirationDate>();
        }

        #region database properties

        [DataMember]
        public Guid ProgramId { get; set; }

        // this is used when packaging loyalty programs to send over to the kiosk
        // Does allow us to send over more up to date lifetime and period triggers.
        [DataMember]
        public Renrotec.DAL.DTO.Configuration.Program Program { get; set; }

        [DataMember]
        public String PointName { get; set; }

        /// <summary>
        /// The current point balance for this program.
        /// </summary>
        [DataMember]
        public decimal Points { get; set; }

        // we don't do this any more
        [Obsolete("Use experiation dates instead")]
        [DataMember]
        public List<ExpirationDetail> ExpirationDetails { get; set; }

        // We need to track these if we have to reduce balance when item gets voided
        [DataMember]
        public List<ProgramEnrollmentExpirationDate> ExpirationDates { get; set; }

        [Obsolete]
        [DataMember]
        public Int32 ExternalCode { get; set; }

        #endregion

        #region non-database properties
        /// <summary>
        /// Not stored; it holds the pending change to Points for this transaction, with Points
        /// holding the balance.
        /// </summary>
        [DataMember]
        public decimal BalanceChange { get; set; }

        [DataMember]
        public Boolean IsSurpriseAndDelight { get; set; }

        #endregion
    }

    [Serializable]
    [DataContract]
    [Obsolete("use ProgramEnrollmentExpirationDate instead")]
    public class ExpirationDetail
    {
        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public decimal Points { get; set; }

    }

    /// <summary>
    /// A points change for one program, identified only by ProgramId.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProgramEnrollmentChange
    {
        [DataMember]
        public Guid ProgramId { get; set; }
        [DataMember]
        public decimal Points { get; set; }

    }

    [Serializable]
    [DataContract]
    public class ProgramEnrollmentExpirationDate
    {
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public decimal Points { get; set; }

    }
}
