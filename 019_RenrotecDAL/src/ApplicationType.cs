/*
 * Entity naming one kind of application. It holds the configurations of that kind in a collection
 * that the constructor starts as an empty set, so new configurations can be attached before
 * saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Kind of application a configuration belongs to.
    /// </summary>
    public class ApplicationType
    {
        public ApplicationType()
        {
            this.ApplicationConfigurations = new HashSet<ApplicationConfiguration>();
        }

        public System.Guid ApplicationTypeId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public virtual ICollection<ApplicationConfiguration> ApplicationConfigurations { get; set; }
    }
}
