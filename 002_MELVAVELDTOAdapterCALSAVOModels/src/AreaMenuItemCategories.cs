using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AreaMenuItemCategories.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaMenuItemCategories
    {

        /// <summary>
        ///   Field name: "AreaMenuItemCategoryId"
        /// </summary>
        [DataMember]
        public Guid AreaMenuItemCategoryId { get; set; }

        /// <summary>
        ///   Field name: "AreaId"
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        ///   Field name: "MenuItemCategoryId"
        /// </summary>
        [DataMember]
        public Guid MenuItemCategoryId { get; set; }
    }
}
