// Stand-in for the MELVAVEL cloud back office's Entity Framework 6 context (the host of 003's RenrotecAdapter).
namespace MELVAVEL.DAL.Infrastructure.DatabaseContext
{
    using System.Data.Entity;

    public class MelvavelContext : DbContext
    {
    }
}
