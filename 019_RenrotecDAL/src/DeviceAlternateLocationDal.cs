using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class DeviceAlternateLocationDal : GenericDal<DeviceAlternateLocation>
    {
        protected override Func<DeviceAlternateLocation, Guid> PrimaryKeyField
        {
            get { return deviceAltLoc => deviceAltLoc.DeviceAlternateLocationId;}
        }

        public override List<DeviceAlternateLocation> SelectRecordAll()
        {
            // Materializes every row without a read scope, unlike SelectRecordById, which wraps
            // its read in an uncommitted read scope.
            return DataContext.DeviceAlternateLocations.Select(deviceAltLoc => deviceAltLoc).ToList();
        }

        public override DeviceAlternateLocation SelectRecordById(Guid id)
        {
            // The lookup runs inside an uncommitted read scope, which is ended before returning.
            // The result is null when no row matches the id.
            StartUncommittedReadScope();
            DeviceAlternateLocation returnValue = DataContext.DeviceAlternateLocations.Where(deviceAltLoc => deviceAltLoc.DeviceAlternateLocationId.Equals(id)).FirstOrDefault();
            EndUncommittedReadScope(true);
            return returnValue;

        }

        /// <summary>
        /// Returns every alternate location for the device, or an empty list when it has none.
        /// </summary>
        public List<DeviceAlternateLocation> SelectRecordsByDeviceId(Guid id)
        {
            return DataContext.DeviceAlternateLocations.Where(deviceAltLoc => deviceAltLoc.DeviceId.Equals(id)).ToList();

        }

        public override Guid InsertRecord(DeviceAlternateLocation entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
