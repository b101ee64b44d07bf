/*
 * Links a user to a location by id, with an optional creation time.
 */
using System;

namespace Renrotec.DAL.EntityFramework
{
    public class LocationUser
    {
        public Guid LocationUserId { get; set; }
        public Guid LocationId { get; set; }
        public Guid UserId { get; set; }
        public DateTime? CreatedOn { get; set; }
    }
}
