/*
 * Pairs a collapsed serving option with an IsDefault flag. This flag is separate from the
 * IsDefault field inside the collapsed option itself.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class MenuItemComponentServingOption
    {
        [DataMember] public bool IsDefault { get; set; }
        [DataMember] public CollapsedServingOption ServingOption { get; set; }

    }
}
