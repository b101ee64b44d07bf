/*
 * Holds one stored time window for a site on a given day, with optional start and end times and
 * notes, tied back to its Site.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class SiteHour
{

    public SiteHour()
    {

    }


    public System.Guid SiteHourId { get; set; }

    public System.Guid SiteId { get; set; }

    public int OperationId { get; set; }

    /// <summary>
    /// The day number and DayOfWeekName are separate columns. Nothing here keeps them consistent,
    /// so callers must set both.
    /// </summary>
    public short DayOfWeek { get; set; }

    [Required]
    [StringLength(500)]
    public string DayOfWeekName { get; set; }

    public Nullable<System.DateTime> StartTime { get; set; }

    public Nullable<System.DateTime> EndTime { get; set; }

    [StringLength(500)]
    public string Notes { get; set; }



    public virtual Site Site { get; set; }

}

}
