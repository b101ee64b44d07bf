/*
 * Data access for location-user links. It queries by link id, location, user, or the location and
 * user pair, and finds the most recently created row. The insert is stamped in UTC, and two
 * deletes each find one row and remove it. Each write calls SaveChanges itself, and no base hooks
 * are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class LocationUserDal : DataAccessBase<LocationUser>
    {
        #region Select

        public override List<LocationUser> SelectRecordAll()
        {
            return DataContext.LocationUsers.ToList();
        }

        public List<LocationUser> SelectRecordsByLocation(Guid locationId)
        {
            return DataContext.LocationUsers.Where(x => x.LocationId == locationId).ToList();
        }

        public override LocationUser SelectRecordById(Guid id)
        {
            return DataContext.LocationUsers.FirstOrDefault(x => x.LocationUserId == id);
        }

        public LocationUser SelectRecord(Guid locationId, Guid userId)
        {
            // If several rows share the same location and user, FirstOrDefault returns one of them
            // in no set order. It returns null when there is none.
            return DataContext.LocationUsers.Where(lu => lu.LocationId == locationId && lu.UserId == userId).FirstOrDefault();
        }

        public List<LocationUser> SelectRecordByUserId(Guid userId)
        {
            return DataContext.LocationUsers.Where(lu => lu.UserId == userId).ToList();
        }

        public LocationUser SelectMostRecentRecord()
        {
            // Take(1) keeps SingleOrDefault from throwing when many rows exist. The ordering is by
            // CreatedOn, which InsertRecord sets in UTC.
            return DataContext.LocationUsers.OrderByDescending(lu => lu.CreatedOn).Take(1).SingleOrDefault();
        }

        #endregion

        #region Insert

        public override Guid InsertRecord(LocationUser entity, Guid currentUser)
        {
            // Uses UtcNow, while LocationLayoutDal stamps local time, so time comparisons across
            // the two tables need care.
            entity.CreatedOn = DateTime.UtcNow;

            DataContext.LocationUsers.Add(entity);
            DataContext.SaveChanges();

            return entity.LocationUserId;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Returns false and saves nothing when no row has that id. Returns true after the row is
        /// removed and saved.
        /// </summary>
        public bool DeleteRecord(Guid id)
        {
            bool retVal = false;

            LocationUser locationUser = DataContext.LocationUsers.FirstOrDefault(x => x.LocationUserId == id);

            if (locationUser != null)
            {
                DataContext.LocationUsers.Remove(locationUser);
                DataContext.SaveChanges();
                retVal = true;
            }

            return retVal;
        }

        public bool DeleteRecord(Guid locationId, Guid userId)
        {
            bool retVal = false;

            // Removes only the first matching pair, so duplicate pairs need repeated calls.
            LocationUser locationUser = DataContext.LocationUsers.FirstOrDefault(x => x.LocationId == locationId && x.UserId == userId);

            if (locationUser != null)
            {
                DataContext.LocationUsers.Remove(locationUser);
                DataContext.SaveChanges();
                retVal = true;
            }

            return retVal;
        }

        #endregion
    }
}
