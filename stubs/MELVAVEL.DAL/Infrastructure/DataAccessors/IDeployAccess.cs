// Stand-in for the MELVAVEL cloud back office: a data accessor that reads the entities a
// deployment names by id.
using System;
using System.Collections.Generic;

namespace MELVAVEL.DAL.Infrastructure.DataAccessors.Interfaces
{
    public interface IDeployAccess<T>
    {
        List<T> GetAllDeployableEntities(List<Guid> ids);
    }
}
