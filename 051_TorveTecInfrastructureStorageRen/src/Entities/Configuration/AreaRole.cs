/*
 * Join row linking one Area to one UserRole, carrying both foreign keys and a virtual navigation
 * property for each side.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class AreaRole : Entity
    {
        public Guid AreaRoleId { get; set; }
        public Guid AreaId { get; set; }
        public Guid UserRoleId { get; set; }

        public virtual Area Area { get; set; }
        public virtual UserRole UserRole { get; set; }
    }
}
