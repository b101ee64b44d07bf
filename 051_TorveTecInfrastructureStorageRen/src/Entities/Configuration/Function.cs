/*
 * Describes one function with a name, a description and a numeric FunctionCode, along with the
 * PermissionFunction rows attached to it.
 */
using System;
using System.Collections.Generic;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class Function : Entity
    {
        public Function()
        {
            // Starts the collection empty, so rows can be added to a new Function without a null
            // check.
            PermissionFunctions = new List<PermissionFunction>();
        }

        public Guid FunctionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int FunctionCode { get; set; }

        public virtual ICollection<PermissionFunction> PermissionFunctions { get; set; }
    }
}
