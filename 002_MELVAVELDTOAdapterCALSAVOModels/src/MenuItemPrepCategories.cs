/*
 * Serializable data contract assigning a menu item to a prep category with a preparation time.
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
    public partial class MenuItemPrepCategories
    {
        [DataMember]
        public System.Guid MenuItemPrepCategoryId { get; set; }
        [DataMember]
        public System.Guid MenuItemId { get; set; }
        [DataMember]
        public System.Guid PrepCategoryId { get; set; }
        /// <summary>
        /// Whole seconds as an int. For example, 90 means one and a half minutes, and an unset
        /// value reads 0.
        /// </summary>
        [DataMember]
        public int PrepTimeInSeconds { get; set; }
    }
}
