/*
 * Maps cached CourseLocalizations models to CourseLocalization objects one for one, keeping input
 * order and copying the language id, name, description, course id and localization id.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class CourseLocalizationExtension
    {
        public static List<CourseLocalization> GetAllItems(this List<CourseLocalizations> courseLocalizations)
        {
            return courseLocalizations.Select(cl => new CourseLocalization() { AccountLanguageId = cl.AccountLanguageId, Description = cl.Description, Name = cl.Name, CourseId = cl.CourseId, CourseLocalizationId = cl.CourseLocalizationId }).ToList();
        }
    }
}
