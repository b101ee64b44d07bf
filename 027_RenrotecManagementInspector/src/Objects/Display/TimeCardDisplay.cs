namespace Renrotec.ManagementInspector.Objects.Display
{
    /// <summary>
    /// One row of the time card grid; Tag carries the TimeCard it shows.
    /// </summary>
    public class TimeCardDisplay
    {
        public string Name { get; set; }
        public bool ClockedIn { get; set; }
        public object Tag { get; set; }
    }
}
