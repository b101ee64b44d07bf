/*
 * Cashout scopes on an explicit int base. These are distinct from the MoneyManagement CashoutType,
 * where 1 means EntireHouse rather than Area.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Management
{
  
  [System.Serializable]
  [DataContract]
  public enum CashoutType : int
  {
    [EnumMember]
    Employee = 0,
    [EnumMember]
    Area = 1,
    [EnumMember]
    House = 2,
    [EnumMember]
    EmployeeCashSummary = 3
  }
}
