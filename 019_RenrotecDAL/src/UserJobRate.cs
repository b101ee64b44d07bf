/*
 * Holds a pay rate for one user on one job, stored as a numeric decimal along with its activation
 * date. A user can hold several such rows through User.UserJobRates.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class UserJobRate
{

    public UserJobRate()
    {
    }


    public System.Guid UserJobRateId { get; set; }

    public System.Guid UserId { get; set; }

    public System.Guid JobId { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "numeric")]
    public decimal Rate { get; set; }

    public System.DateTime ActivationDate { get; set; }



    public virtual Job Job { get; set; }

    public virtual User User { get; set; }

}

}
