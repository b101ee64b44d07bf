namespace Renrotec.TimeClockManagement
{
    /// <summary>
    /// Action names of the broadcast messages the time card manager reacts to.
    /// </summary>
    public static class BroadcastAction
    {
        public const string EmployeeScheduleCreated = "EmployeeScheduleCreated";
        public const string EmployeeScheduleUpdated = "EmployeeScheduleUpdated";
        public const string EmployeeScheduleDeleted = "EmployeeScheduleDeleted";
        public const string EmployeeScheduleConfigUpdated = "EmployeeScheduleConfigUpdated";
    }
}
