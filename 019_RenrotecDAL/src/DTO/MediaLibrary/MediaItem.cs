/*
 * A media item with its type, tags and links to menus, menu items, components and their
 * categories. Every member except `MediaItemId` is marked with `ScriptIgnore` and `XmlIgnore`, so
 * JSON and XML output carry only the id. The data-contract form carries every member.
 */
using System;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MediaLibrary
{
	/// <summary>
	/// MediaItem Object
	/// </summary>
	[Serializable]
    [DataContract]
    public class MediaItem 
	{
		#region Declarations

		/// <summary>
		/// Gets and sets the MediaItemId.
		/// </summary>

        [DataMember]
		public virtual System.Guid MediaItemId { get; set; }        

		/// <summary>
		/// Gets and sets the Name.
		/// </summary>

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual System.String Name { get; set; }        

		/// <summary>
		/// Gets and sets the Description.
		/// </summary>

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual System.String Description { get; set; }        

		/// <summary>
		/// Gets and sets the MediaTypeId.
		/// </summary>

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual System.Guid MediaTypeId { get; set; }        

        /// <summary>
        /// None of the link lists are created here, so each is null until assigned, and callers
        /// must check for null before enumerating them.
        /// </summary>
        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual List<MediaItemTag> MediaItemTags { get; set; }
        
        /// <summary>
        /// `MediaType` is a nested object kept in addition to `MediaTypeId`. Nothing here keeps the
        /// two in step.
        /// </summary>
        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
		public virtual MediaType MediaType { get; set; }

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
	    	public virtual List<MenuMediaItem> MenuMediaItems { get; set; }

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
	    	public virtual List<MenuItemMediaItem> MenuItemMediaItems { get; set; }

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
	    	public virtual List<ComponentMediaItem> ComponentMediaItems { get; set; }

        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
	    	public virtual List<MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; set; }

        /// <summary>
        /// This list, like those above it, is left out of JSON and XML output.
        /// </summary>
        [ScriptIgnore]
        [XmlIgnore]
        [DataMember]
	    	public virtual List<ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; set; }
 

        #endregion
    }
}
