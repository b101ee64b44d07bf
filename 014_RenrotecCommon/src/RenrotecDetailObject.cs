/*
 * Adds created and modified dates and user Guids to RenrotecObject; only the two dates are
 * DataMembers, so the data contract serializer leaves out CreatedBy and ModifiedBy.
 */
namespace Renrotec.Common
{
    using System;

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class RenrotecDetailObject : RenrotecObject
    {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ModifiedDate { get; set; }

        public Guid ModifiedBy { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime CreatedDate { get; set; }


        public Guid CreatedBy { get; set; }
    }
}
