using System;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MediaLibrary
{
	/// <summary>
	/// MediaType Object
	/// </summary>
	[Serializable]
    [DataContract]
    public class MediaType 
	{
		#region Declarations

		/// <summary>
		/// Gets and sets the MediaTypeId.
		/// </summary>

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MediaTypeId { get; set; }        

		/// <summary>
		/// Gets and sets the Name.
		/// </summary>

        [DataMember]
		public virtual System.String Name { get; set; }        

		/// <summary>
		/// Gets and sets the Description.
		/// </summary>

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual System.String Description { get; set; }        
 

        #endregion
    }
}
