/*
 * Wrapper contract that nests the list of Area entries one level down under the member name Area;
 * DataDefinitions.Areas holds this wrapper.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Areas
    {
        [System.Runtime.Serialization.DataMember]
        public List<Area> Area { get; set; }
    }
}
