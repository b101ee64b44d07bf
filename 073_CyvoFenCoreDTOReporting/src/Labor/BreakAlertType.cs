namespace CyvoFen.Core.DTO.Reporting.Labor
{
    /// <summary>
    /// Numbered as CyvoFen.Reporting.BI.DTO.TimeClock.BreakAlertType (notification, alert, action
    /// taken, time log).
    /// </summary>
    public enum BreakAlertType
    {
        Warning,
        Violation,
        ActionTaken,
        TimeLog,
    }
}
