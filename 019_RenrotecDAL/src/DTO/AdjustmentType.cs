using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{
  /// <summary>
  /// Kinds of adjustment. Values are stored, so members must keep their numbers.
  /// </summary>
  public enum AdjustmentType
  {
    /// <summary>
    /// Zero, so an unset adjustment reads as Void.
    /// </summary>
    [EnumMember()]
	  Void =0,
    [EnumMember()]
	  Comp =1,
    [EnumMember()]	  
	  Discount =2,
    /// <summary>
    /// TimeClock sits between the check adjustments; its value 3 must stay as it is.
    /// </summary>
    [EnumMember()]
    TimeClock = 3,
    [EnumMember()]
	  Refund =4,
    [EnumMember()]
    TaxExempt = 5
  }
}
