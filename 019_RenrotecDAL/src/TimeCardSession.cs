/*
 * Stores a site's time-card data for one period as a binary image column. Each row has a session
 * id and is tagged with the site, a site server id and the period's end date.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class TimeCardSession
{

    public TimeCardSession()
    {
    }


    public System.Guid TimeCardSessionId { get; set; }

    public System.Guid SiteId { get; set; }

    public System.Guid SiteServerId { get; set; }

    /// <summary>
    /// The end date is text capped at 10 characters, not a DateTime.
    /// </summary>
    [Required]
    [StringLength(10)]
    public string EndOfPeriodDate { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "image")]
    public byte[] TimeCardData { get; set; }



    public virtual Site Site { get; set; }

}

}
