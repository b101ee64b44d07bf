/*
 * Maps downloaded application type records into data-access application types, copying id, name
 * and description for each.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL;

    public static class ApplicationTypeExtension
    {
        /// <summary>Get all items</summary>
        /// <param name="applicationTypes"></param>
        /// <returns>List of ApplicationType</returns>
        public static List<Renrotec.DAL.ApplicationType> GetAllItems(this List<ApplicationTypes> applicationTypes)
        {
            // One new object per record in input order; an empty list gives an empty list.
            return applicationTypes.Select(ap => new Renrotec.DAL.ApplicationType()
            {
                ApplicationTypeId = ap.ApplicationTypeId,
                Description = ap.Description,
                Name = ap.Name,
            }).ToList();
        }


    }
}
