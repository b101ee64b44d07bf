/*
 * Result of a check memo update: the check id, a status flag and error message text.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{
    [Serializable]
    [DataContract()]
    public class UpdateCheckMemoResponse
    {
        [DataMember()]
        public Guid CheckId { get; set; }

        [DataMember()]
        public bool Status { get; set; }

        [DataMember()]
        public string ErrorMessage { get; set; }
    }
}
