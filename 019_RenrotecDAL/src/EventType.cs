namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL.Configuration;

    /// <summary>
    /// Provides Data Access to the EventTypes entity
    /// </summary>
    public class EventTypeDal : GenericDal<EventType>
    {
        protected override Func<EventType, Guid> PrimaryKeyField
        {
            get { return eventType => eventType.EventTypeId; }
        }

        /// <summary>
        /// Retrieves all Event Types.
        /// </summary>
        /// <returns>List of Event Types.</returns>
        public override List<EventType> SelectRecordAll()
        {
            return (from evenType in DataContext.EventTypes select evenType).ToList();
        }
        public override EventType SelectRecordById(Guid id)
        {
            return (from eventType in DataContext.EventTypes where eventType.EventTypeId.Equals(id) select eventType).FirstOrDefault();
        }

        /// <summary>
        /// Method not Implemented.
        /// </summary>
        /// <param name="entity">not Implemented.</param>
        /// <param name="currentUser">not Implemented.</param>
        /// <returns>not Implemented.</returns>
        public override Guid InsertRecord(EventType entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the Event Type Device views.
        /// </summary>
        /// <returns>Event Type Device view.</returns>
        public IEnumerable<EventDeviceView> SelectEventDeviceRecords()
        {
            // The first part lists one row per device event subscription. The union adds one extra
            // "SystemEvent" row for every device whose listener type is Location, so those devices
            // get system events without a subscription row. A device with no listener type still
            // appears in the first part because of the left join.
            const string SQLStatement = @"select EventTypes.Name, Devices.DeviceId, ListenerTypes.Name as [ListenerType] from DeviceEventTypes inner join Devices 
	                                     on Devices.DeviceId = DeviceEventTypes.DeviceDeviceId left outer join ListenerTypes
                                     on ListenerTypes.ListenerTypeId = Devices.ListenerTypeID inner join EventTypes 
                                     on EventTypes.EventTypeId = EventTypeEventTypeId
                                    union all
  (select 'SystemEvent' as [Name], Devices.DeviceId, ListenerTypes.Name as [ListenerType]
  from devices
  join ListenerTypes
  on ListenerTypes.ListenerTypeId = Devices.ListenerTypeID
  where ListenerTypes.Name like 'Location')";

            // The query runs when the result is enumerated, not here, so the context must still be
            // open at that point.
            return DataContext.Database.SqlQuery<EventDeviceView>(SQLStatement);
        }
    }

    [Serializable]
    public class EventDeviceView
    {
        #region Constants

        private const string GLOBAL_SCOPE = "Global";
        private const string LOCATION_SCOPE = "Location";

        #endregion

        public string Name { get; set; }

        public Guid DeviceId { get; set; }

        public string ListenerType { get; set; }

        /// <summary>
        /// Validates the device is a location geo-polygonal listener.
        /// </summary>
        /// <returns>Flag to indicate if the listener's listening scope is Location</returns>
        public bool IsLocationScopeListener()
        {
            return ValidateListener(ListenerType, LOCATION_SCOPE);
        }

        /// <summary>
        /// Validates the device is a global geo-polygonal listener.
        /// </summary>
        /// <returns>Flag to indicate if the listener's listening scope is Global</returns>
        public bool IsGlobalScopeListener()
        {
            return ValidateListener(ListenerType, GLOBAL_SCOPE);
        }

        /// <summary>
        /// Validates the listener is matched on provided match on value.
        /// </summary>
        /// <param name="strListenerType">Listener type to evaluate.</param>
        /// <param name="strMatchOn">Match on.</param>
        /// <returns>Flag to indicate if it has been validate successfully.</returns>
        private static bool ValidateListener(string strListenerType, string strMatchOn)
        {
            // A missing listener type never matches a scope, so devices without a listener are
            // neither Location nor Global listeners.
            if (string.IsNullOrWhiteSpace(strListenerType) || string.IsNullOrWhiteSpace(strMatchOn))
            {
                return false;
            }

            // Case-insensitive, so "location" and "LOCATION" both count as the Location scope.
            return string.Equals(strMatchOn, strListenerType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
