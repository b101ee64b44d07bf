using System.Runtime.Serialization;
using System;
using System.Linq;

namespace Renrotec.DAL.DTO.MoneyManagement
{
	/// <summary>
	/// Types of cash outs.
	/// </summary>
  [DataContract]
	[System.Serializable]
  public enum CashoutType
  {
		/// <summary>
		/// Cash out a single user, make his debit go to 0.
		/// </summary>
    [EnumMember]
    User = 0,
		/// <summary>
		/// Cash out of the entire location.
		/// </summary>
    [EnumMember]
    EntireHouse = 1,
		/// <summary>
		/// Cash out for a cash drawer (withdrawal from the cash drawer, not an adjustment to a user's debits).
		/// </summary>
    [EnumMember]
    Drawer = 2,
    [EnumMember]
    Partial = 3,
    [EnumMember]
    HouseReport = 4
  }
}
