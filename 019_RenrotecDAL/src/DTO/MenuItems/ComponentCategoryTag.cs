/*
 * Data contract carrying a component category tag's id and name; unlike the entity, it holds no
 * account or category list.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Tag grouping component categories.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComponentCategoryTag : XMLSerializationBase
    {
        [DataMember]
        public Guid ComponentCategoryTagId { get; set; }

        [DataMember]
        public string TagName { get; set; }
    }
}
