using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ComponentCategories.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComponentCategories
    {

        /// <summary>
        ///   Field name: "ComponentCategoryId"
        /// </summary>
        [DataMember]
        public Guid ComponentCategoryId { get; set; }

        /// <summary>
        ///   Field name: "Name"
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///   Field name: "Description"
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///   Field name: "DisplayOrder"
        /// </summary>
        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        ///   Field name: "ExternalCode"
        /// </summary>
        [DataMember]
        public int? ExternalCode { get; set; }

        /// <summary>
        ///   Field name: "ComponentCategoryTagId"
        /// </summary>
        [DataMember]
        public Guid? ComponentCategoryTagId { get; set; }

        /// <summary>
        ///   Field name: "IsSplittable"
        /// </summary>
        [DataMember]
        public bool? IsSplittable { get; set; }

        /// <summary>
        ///   Field name: "NumberOfPlacements"
        /// </summary>
        [DataMember]
        public int? NumberOfPlacements { get; set; }

        /// <summary>
        ///   Field name: "BackgroundColor"
        /// </summary>
        [DataMember]
        public string BackgroundColor { get; set; }

        /// <summary>
        ///   Field name: "KitchenDisplayOrder"
        /// </summary>
        [DataMember]
        public int KitchenDisplayOrder { get; set; }

        /// <summary>
        /// To display component on start new order page as a speed screen
        /// </summary>
        [DataMember]
        public int ComponentsDisplay { get; set; }

        /// <summary>
        /// Non-nullable bool, so it defaults to false when the member is absent. It is kept as a
        /// DataMember so both sides agree on the field name.
        /// </summary>
        [DataMember]
        public bool AutoAddMenuItemToCheckOnRequirementSatisfied { get; set; }
    }
}
