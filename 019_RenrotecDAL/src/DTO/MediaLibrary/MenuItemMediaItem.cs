using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MediaLibrary
{
	/// <summary>
	/// MenuItemMediaItem Object
	/// </summary>
	[Serializable]
    [DataContract]
    public class MenuItemMediaItem 
	{
		#region Declarations

		/// <summary>
		/// Gets and sets the MenuItemMediaItemId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MenuItemMediaItemId { get; set; }        

		/// <summary>
		/// Gets and sets the MenuItemId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MenuItemId { get; set; }        

		/// <summary>
		/// Gets and sets the MediaItemId.
		/// </summary>

        [DataMember]
		public virtual System.Guid MediaItemId { get; set; }        

		/// <summary>
		/// Gets and sets the MediaItemPresentationTypeId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MediaItemPresentationTypeId { get; set; }        

		/// <summary>
		/// Gets and sets the MediaDisplayTypeId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MediaDisplayTypeId { get; set; }

        /// <summary>
        /// XML carries this name in place of MediaDisplayTypeId, which is XmlIgnore. It has no
        /// DataMember, so data contract messages carry only the id.
        /// </summary>
        [XmlElement]
	    	public string MediaDisplayType { get; set; }        

        /// <summary>
        /// Written only in XML. MediaItemPresentationTypeId is XmlIgnore, so this name is the only
        /// presentation value in XML output.
        /// </summary>
        [XmlElement]
	    	public string MediaPresentationType { get; set; }        

		/// <summary>
		/// Gets and sets the DisplayOrder.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Int32 DisplayOrder { get; set; }        
 

        #endregion
    }
}
