/*
 * Data access for device location rows through the shared DataContext. It looks rows up by
 * location id or device id, and its insert saves at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class DeviceLocationDal : DataAccessBase<DeviceLocation>
    {
        public override List<DeviceLocation> SelectRecordAll()
        {
            return DataContext.DeviceLocations.ToList();
        }

        public override DeviceLocation SelectRecordById(Guid id)
        {
            return DataContext.DeviceLocations.FirstOrDefault(x => x.DeviceLocationId == id);
        }

        public List<DeviceLocation> SelectRecordsByDeviceId(Guid id)
        {
            return DataContext.DeviceLocations.Where(x => x.DeviceId == id).ToList();
        }

        /// <summary>
        /// Returns the first match by device id with no ordering. When several rows exist, which
        /// one comes back is not fixed; it returns null when there is none.
        /// </summary>
        public DeviceLocation SelectDeviceLocationByDeviceId(Guid id)
        {
            return DataContext.DeviceLocations.FirstOrDefault(x => x.DeviceId == id);
        }

        /// <summary>
        /// Saves at once without calling the OnPreInsert or OnPostInsert hooks, and returns the id
        /// the entity holds after SaveChanges.
        /// </summary>
        public override Guid InsertRecord(DeviceLocation entity, Guid currentUser)
        {
            DataContext.DeviceLocations.Add(entity);
            DataContext.SaveChanges();

            return entity.DeviceLocationId;
        }
    }
}
