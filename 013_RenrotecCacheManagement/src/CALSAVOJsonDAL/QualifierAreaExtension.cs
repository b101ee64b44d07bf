using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;


namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// QualifierAreas DAL model extended with helper methods
    /// </summary>
    public static class QualifierAreaExtension
    {
        /// <summary>
        /// Map qualifierAreas to Renrotec.DAL.QualifierAreas
        /// </summary>
        /// <param name="qualifierAreas"></param>
        /// <returns></returns>
        public static List<DAL.QualifierArea> GetAllItems(this List<QualifierAreas> qualifierAreas)
        {
            // Copies the area link ids one to one, with no lookups.
            return qualifierAreas.Select(pa => new DAL.QualifierArea() { AreaId = pa.AreaId, Id = pa.Id, QualifierId = pa.QualifierId }).ToList();
        }
    }
}
