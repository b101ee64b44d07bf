/*
 * Maps a user to an external user number, name and full name.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    using global::Renrotec.Integration.Attributes;

    public class UserExternalMap
    {
        /// <summary>
        /// The Association attribute names the relation ExternalMaps_Users, matches UserId on this
        /// side to UserId on the other, and marks this side as holding the foreign key.
        /// </summary>
        [Association("ExternalMaps_Users", "UserId", "UserId", IsForeignKey = true)]
        public Guid UserId { get; set; }

        public int ExtUserNumber { get; set; }

        public string ExtUserName { get; set; }

        public string ExtUserFullName { get; set; }

        public virtual User User { get; set; }
    }
}
