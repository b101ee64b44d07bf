namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    /// <summary>
    /// Unit of work over the local operational database (RenrotecDataEntities).
    /// </summary>
    public interface IDataStoreUnitOfWork : IUnitOfWork
    {
    }
}
