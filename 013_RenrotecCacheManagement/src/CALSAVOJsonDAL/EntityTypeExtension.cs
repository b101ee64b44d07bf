/*
 * Maps cached EntityTypes models to EntityType objects one for one; the source EntityType value
 * goes into EntityType1, alongside the id.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class EntityTypeExtension
    {
        public static List<EntityType> GetAllItems(this List<EntityTypes> entityTypes)
        {
            return entityTypes.Select(et => new EntityType() { EntityType1 = et.EntityType, EntityTypeId = et.EntityTypeId }).ToList();
        }
    }
}
