using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// ProgramEntities DAL model extended with helper methods
    /// </summary>
    public static class ProgramEntityExtension
    {
        /// <summary>
        /// Map ProgramEntities to Renrotec.DAL.ProgramEntities
        /// </summary>
        /// <param name="programEntities"></param>
        /// <returns></returns>
        public static List<DAL.ProgramEntity> GetAllItems(this List<ProgramEntities> programEntities)
        {
            // Copies the four id fields one to one, with no lookups into the cache. An empty input
            // gives an empty list.
            return programEntities.Select(pe => new DAL.ProgramEntity() { EntityId = pe.EntityId, EntityTypeId = pe.EntityTypeId, ProgramEntityId = pe.ProgramEntityId, ProgramId = pe.ProgramId }).ToList();
        }
    }
}
