namespace Renrotec.DAL
{
    /// <summary>
    /// Unit of work over the configuration database (RenrotecModelContainer).
    /// </summary>
    public interface IConfigurationUnitOfWork : IUnitOfWork
    {
    }
}
