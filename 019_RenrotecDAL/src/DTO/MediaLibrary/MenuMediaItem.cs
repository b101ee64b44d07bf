using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MediaLibrary
{
	/// <summary>
	/// MenuMediaItem Object
	/// </summary>
	[Serializable]
    [DataContract]
    public class MenuMediaItem 
	{
		#region Declarations

		/// <summary>
		/// Gets and sets the MenuMediaItemId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MenuMediaItemId { get; set; }        

		/// <summary>
		/// Gets and sets the MenuId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MenuId { get; set; }        

		/// <summary>
		/// Gets and sets the MediaItemId.
		/// </summary>

        [DataMember]
		public virtual System.Guid MediaItemId { get; set; }        

		/// <summary>
		/// Gets and sets the MediaDisplayTypeId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MediaDisplayTypeId { get; set; }

        /// <summary>
        /// This name is written only as an XML element. It has no DataMember, so the data contract
        /// serializer drops it. In XML, it and MediaItemId are the only values written, because the
        /// ids and DisplayOrder are XmlIgnore.
        /// </summary>
        [XmlElement]
	    	public string MediaDisplayType { get; set; }        

		/// <summary>
		/// Gets and sets the DisplayOrder.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Int32 DisplayOrder { get; set; }        
 

        #endregion
    }
}
