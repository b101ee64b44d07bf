/*
 * Dollar and Quantity take implicit values 0 and 1, ahead of the explicit 2 to 4.
 */
namespace Renrotec.DAL.DTO.Configuration.Programs
{
  public enum ProgramValueType
  {
    Dollar,
    Quantity,
    Currency = 2,
    Money = 3,
    Points = 4
  }
}
