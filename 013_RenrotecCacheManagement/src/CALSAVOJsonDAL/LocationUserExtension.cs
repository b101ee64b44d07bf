/*
 * Converts CALSAVO LocationUsers records into Renrotec.DAL.LocationUser objects, copying
 * CreatedOn, LocationId, LocationUserId and UserId one to one, and materializes them with ToList,
 * so an empty input yields an empty list.
 */
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class LocationUserExtension
    {
        public static List<Renrotec.DAL.LocationUser> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.LocationUsers> locationUsers)
        {
            return locationUsers.Select(lu => new Renrotec.DAL.LocationUser()
                {
                    CreatedOn = lu.CreatedOn,
                    LocationId = lu.LocationId,
                    LocationUserId = lu.LocationUserId,
                    UserId = lu.UserId,
                }).ToList();
        }
    }
}
