/*
 * Serializable data contract for a category tag: a Guid key and a TagName. MenuItemCategories
 * refers to it through its nullable MenuItemCategoryTagId.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class MenuItemCategoryTags
    {
        [DataMember]
        public System.Guid MenuItemCategoryTagId { get; set; }
        [DataMember]
        public string TagName { get; set; }
    }
}
