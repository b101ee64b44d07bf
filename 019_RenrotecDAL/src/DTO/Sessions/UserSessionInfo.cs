/*
 * Summarizes a user session: customer name, order numbers and check ids. LastModifiedDate is set
 * to local time at construction. The two lists are not created here and stay null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.EntityFramework;

namespace Renrotec.DAL.DTO.Sessions
{
    public class UserSessionInfo
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember()]
        public string CustomerName { get; set; }

        [DataMember()]
        public List<int> OrderNumberList { get; set; }

        [DataMember()]
        public List<Guid> CheckList { get; set; }

        [DataMember()]
        public DateTime LastModifiedDate { get; set; }

        public UserSessionInfo()
        {
            LastModifiedDate = DateTime.Now;
        }
    }
}
