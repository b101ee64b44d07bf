/*
 * Whether an adjustment reason memo is absent, optional or required, serialized as a data
 * contract.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{
  [System.Serializable]
  [DataContract]
  public enum AdjustmentReasonMemoType
  {
      [EnumMember]
      None = 0,
      [EnumMember]
      Optional = 1,
      [EnumMember]
      Required = 2
  }
}
