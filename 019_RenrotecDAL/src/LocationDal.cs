/*
 * Reads Location rows by id, external code, area or active flag. It also resolves the external
 * code of a location's area, using -1 when there is none. Most lookups run between
 * StartUncommittedReadScope and EndUncommittedReadScope(true), and each is materialized with
 * FirstOrDefault or ToList before the scope ends.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL.Configuration;

    /// <summary>
    /// Provides Data Access to the Location entity
    /// </summary>
    public class LocationDal : GenericDal<Location>
    {
        protected override Func<Location, Guid> PrimaryKeyField
        {
            get { return loc => loc.LocationId; }
        }

        public override List<Location> SelectRecordAll()
        {
            return (from location in DataContext.Locations select location).ToList();
        }

        public override Location SelectRecordById(Guid id)
        {
            StartUncommittedReadScope();
            // FirstOrDefault executes the query inside the scope and returns null for an unknown
            // id.
            var output = (from location in DataContext.Locations where location.LocationId.Equals(id) select location).FirstOrDefault();
            EndUncommittedReadScope(true);

            return output;
        }

        public Location SelectRecordByExternalCode(int code)
        {
            StartUncommittedReadScope();
            // Returns the first location whose integer ExternalCode matches, or null when there is
            // none.
            var output= (from location in DataContext.Locations where location.ExternalCode == code select location).FirstOrDefault();

            EndUncommittedReadScope(true);
            return output;
        }

        public List<Location> SelectRecordByAreaId(Guid id)
        {
            StartUncommittedReadScope();
            var output = (from location in DataContext.Locations where location.AreaId.Equals(id) select location).ToList();
            EndUncommittedReadScope(true);

            return output;
        }

        public List<Location> SelectActiveTables()
        {
            StartUncommittedReadScope();
            // Returns every location whose IsActive flag is set, whatever area it belongs to.
            var output = (from location in DataContext.Locations where location.IsActive select location).ToList();
            EndUncommittedReadScope(true);

            return output;
        }

        public override Guid InsertRecord(Location entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get the External Code associated with the Location.
        /// </summary>
        /// <returns>Corresponding External Code.</returns>
        public int GetAreaExternalCodeForLocation(Guid id)
        {
            // The projection yields the area's nullable ExternalCode. It is null when the location
            // id is unknown or when the area's code is empty.
            var retVal = (from location in DataContext.Locations where location.LocationId.Equals(id) select location.Area.ExternalCode).FirstOrDefault();

            if (!retVal.HasValue)
            {
                // A missing code becomes -1. For example, an unknown id returns -1, while an area
                // code of 12 returns 12.
                return -1;
            }
            return retVal.GetValueOrDefault();
        }
    }
}
