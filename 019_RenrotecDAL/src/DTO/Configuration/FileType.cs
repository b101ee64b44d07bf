using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
	/// <summary>
	/// Identifiers of possible file types.
	/// </summary>
  public enum FileType
  {
		/// <summary>
		/// File type is not recognized.
		/// </summary>
    [EnumMember]
    Unknown = 0,
		/// <summary>
		/// Describes the menu items and structure.
		/// </summary>
    [EnumMember]
    MenuCache = 1,
		/// <summary>
		/// Database file where configuration settings are stored.
		/// </summary>
    [EnumMember]
    ConfigDatabase = 256,
		/// <summary>
		/// Database file where users and roles are stored.
		/// </summary>
    [EnumMember]	
    UserDatabase = 257,
    [EnumMember]
    SiteDatabase = 258
  }
}
