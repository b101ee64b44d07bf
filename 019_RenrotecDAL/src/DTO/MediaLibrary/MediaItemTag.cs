using System;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MediaLibrary
{
	/// <summary>
	/// MediaItemTag Object
	/// </summary>
	[Serializable]
    [DataContract]
    public class MediaItemTag 
	{
		#region Declarations

		/// <summary>
		/// Gets and sets the MediaItemTagId.
		/// </summary>

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MediaItemTagId { get; set; }        

		/// <summary>
		/// Gets and sets the MediaItemId.
		/// </summary>

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MediaItemId { get; set; }        

		/// <summary>
		/// Gets and sets the Tag.
		/// </summary>

        [DataMember]
        public virtual System.String Tag { get; set; }        
 

        #endregion
    }
}
