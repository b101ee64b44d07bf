namespace TorveTec.Infrastructure.Storage
{
    /// <summary>
    /// Base class of every stored entity; repositories accept only types derived from it.
    /// </summary>
    public abstract class Entity
    {
    }
}
