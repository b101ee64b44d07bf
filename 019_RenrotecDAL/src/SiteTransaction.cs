/*
 * Holds a numbered transaction record for a site, with an optional server id and a creation time.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class SiteTransaction
{

    public SiteTransaction()
    {

    }


    /// <summary>
    /// Key marks this integer, rather than a Guid, as the record's identifier.
    /// </summary>
    [Key]
    public int SiteTransactionNumber { get; set; }

    public System.Guid SiteId { get; set; }

    public Nullable<System.Guid> ServerId { get; set; }

    public System.DateTime CreateDate { get; set; }



    public virtual Site Site { get; set; }

}

}
