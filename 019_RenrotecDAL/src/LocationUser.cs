/*
 * Join row tying a User to a Location, with an optional CreatedOn timestamp that nothing in this
 * class fills in.
 */
using System;
namespace Renrotec.DAL
{
    public class LocationUser
    {
        public LocationUser()
        {
        }
        public System.Guid LocationUserId { get; set; }
        public System.Guid LocationId { get; set; }
        public System.Guid UserId { get; set; }
        public Nullable<DateTime> CreatedOn { get; set; }
        public virtual Location Location { get; set; }
        public virtual User User { get; set; }
    }
}
