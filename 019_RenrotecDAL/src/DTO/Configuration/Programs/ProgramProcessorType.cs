/*
 * Program processor kinds, marked Obsolete so that every reference draws a build warning. Zero
 * means Unknown.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Configuration.Programs
{
  [DataContract]
  [System.Obsolete]
  public enum ProgramProcessorType
  {
    [EnumMember]
    Unknown = 0,
    [EnumMember]
    RedeemProgram = 1,
    [EnumMember]
    RewardProgram = 2
  }
}
