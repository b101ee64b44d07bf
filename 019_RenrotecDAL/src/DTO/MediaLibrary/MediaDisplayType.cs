using System;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MediaLibrary
{
	/// <summary>
	/// MediaDisplayType Object
	/// </summary>
	[Serializable]
    [DataContract]
    public class MediaDisplayType 
	{
		#region Declarations

		/// <summary>
		/// Gets and sets the MediaDisplayTypeId.
		/// </summary>

        [DataMember]
		public virtual System.Guid MediaDisplayTypeId { get; set; }        

		/// <summary>
		/// Gets and sets the Name.
		/// </summary>

        [DataMember]
		public virtual System.String Name { get; set; }        

		/// <summary>
		/// Gets and sets the Description.
		/// </summary>

        [ScriptIgnore]
        [DataMember]
		public virtual System.String Description { get; set; }        
 

        #endregion
    }
}
