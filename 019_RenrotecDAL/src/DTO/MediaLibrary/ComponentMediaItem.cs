using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MediaLibrary
{
	/// <summary>
	/// ComponentMediaItem Object
	/// </summary>
	[Serializable]
    [DataContract]
    public class ComponentMediaItem 
	{
		#region Declarations

		/// <summary>
		/// Gets and sets the ComponentMediaItemId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid ComponentMediaItemId { get; set; }        

		/// <summary>
		/// Gets and sets the ComponentId.
		/// </summary>

        [XmlIgnore]
        [DataMember]
		public virtual System.Guid ComponentId { get; set; }        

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
        /// This name is written only as an XML element, never through the data contract serializer.
        /// Because the ids and DisplayOrder are XmlIgnore, the XML form of a component link holds
        /// just MediaItemId and this name.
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
