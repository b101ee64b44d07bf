/*
 * Placement of a location on a graphical layout, keyed by LocationId so each location has at most
 * one row.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL.EntityFramework
{
    public class LocationLayout
    {
        //
        // Entity Framework Local Data Model
        //
        [Key]
        public Guid LocationId { get; set; }

        public int? LocationType { get; set; }
        public int? XPosition { get; set; }
        public int? YPosition { get; set; }
        public int? Rotation { get; set; }
        public double? Scale { get; set; }

        public bool IsDisplayedGraphically { get; set; }

        public DateTime CreatedOn { get; set; }

        public DateTime ModifiedOn { get; set; }

        /// <summary>
        /// Guid.Empty is what LayoutDal writes here when the referenced layout is deleted.
        /// </summary>
        public Guid LayoutId { get; set; }
    }
}
