/*
 * Copies each cached AreaLocalizations record into an AreaLocalization from the DAL localization
 * namespace, one output per input in the same order. It keeps the account language, area,
 * localization id, name and description, and an empty source yields an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class AreaLocalizationExtension
    {
        public static List<AreaLocalization> GetAllItems(this List<CALSAVOModels.AreaLocalizations> areaLocalizations)
        {
            return (from al in areaLocalizations
                select new AreaLocalization
                {
                    AccountLanguageId = al.AccountLanguageId,
                    AreaId = al.AreaId,
                    AreaLocalizationId = al.AreaLocalizationId,
                    Description = al.Description,
                    Name = al.Name
                }).ToList();
        }
    }
}
