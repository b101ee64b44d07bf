namespace TorveTec.Domain.Model.Interfaces
{
    /// <summary>
    /// Builds data packages; the data package service holds one.
    /// </summary>
    public interface IDataPackageBuilder
    {
    }
}
