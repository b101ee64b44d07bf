/*
 * Returns the IServiceDisplaySystem that callers send display messages through.
 */
namespace Renrotec.SDSEngine.Interfaces
{
    public interface IServiceDisplaySystemFactory
    {
        IServiceDisplaySystem GetServiceDisplaySystem();
    }
}
