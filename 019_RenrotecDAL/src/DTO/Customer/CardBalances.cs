/*
 * Result shape for a card balance lookup: the stored-value balance, which may be null, loyalty
 * enrollments and their changes, the customer, and error text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Customer
{
    public class CardBalances
    {
        [DataMember]
        public Nullable<decimal> StoredValueBalance { get; set; }

        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollmentChanges { get; set; }

        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollments { get; set; }

        [DataMember]
        public Customer Customer { get; set; }

        [DataMember]
        public String ErrorMessage { get; set; }
    }
}
