/*
 * A serializable pair of an integer view id and the default label text for that view. Neither
 * value is checked.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GuestUIDefaultLabelSerializable
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ViewId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefaultLabel { get; set; }
    }
}
