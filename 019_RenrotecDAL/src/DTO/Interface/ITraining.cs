/*
 * An object carrying a readable and writable training-mode flag.
 */
namespace Renrotec.DAL.DTO.Interface
{
    public interface ITraining
    {      
      bool IsTraining{get;set;}
      
    }
}
