/*
 * Minimal result of adding a check: a success flag and the new check's number.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.UnavailableItems;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class AddCheckResponse
    {
        public AddCheckResponse()
        {
            // The defaults report failure with check number zero until the caller fills them in.
            AddCheckResult = false;
            CheckNumber = 0;
        }

        [DataMember]
        public bool AddCheckResult { get; set; }

        [DataMember]
        public int CheckNumber { get; set; }
    }
}
