/*
 * Data card states serialized as a data contract. Unknown (0) is the default, and
 * AuthorizedAndActive (6) is its own value, not a combination of Authorized and Active.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.DataCards
{
  [System.Serializable]
  [DataContract]
  public enum CardState
  {
		[EnumMember]
    Unknown = 0,
		[EnumMember]
    Active = 1,
		[EnumMember]
    Inactive = 2,
		[EnumMember]
    Locked = 3,
		[EnumMember]
    Expired = 4,
		[EnumMember]
    Authorized = 5,
		[EnumMember]
    AuthorizedAndActive = 6
  }
}
