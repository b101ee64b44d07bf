/*
 * Describes one permission with a name, a description and a numeric PermissionCode, identified by
 * a Guid key.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class Permission : Entity
    {
        public Permission()
        {
        }

        public Guid PermissionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int PermissionCode { get; set; }
    }
}
