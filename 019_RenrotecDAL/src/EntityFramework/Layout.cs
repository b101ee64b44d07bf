using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL.EntityFramework
{
    public class Layout
    {
        //
        // Entity Framework Local Data Model
        //
        [Key]
        public Guid LayoutId { get; set; }

        /// <summary>
        /// Has no column type, so it maps to the provider's default string type.
        /// </summary>
        public string Name { get; set; }

        public bool DefaultLayout { get; set; }

        public Guid? MediaItemId { get; set; }

        public DateTime CreatedOn { get; set; }

        public DateTime ModifiedOn { get; set; }
    }
}
