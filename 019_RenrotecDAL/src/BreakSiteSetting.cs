using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    /// <summary>
    /// Represents a model for break settings located in the SiteSettings table
    /// </summary>
    public class BreakSiteSetting
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakSiteSetting"/> class.
        /// </summary>
        public BreakSiteSetting() { }

        /// <summary>
        /// Gets or sets the site identifier.
        /// </summary>
        /// <value>
        /// The site identifier.
        /// </value>
        [Required]
        public Guid SiteId { get; set; }
        /// <summary>
        /// Gets or sets the break violation warning time.
        /// </summary>
        /// <value>
        /// The break violation warning time.
        /// </value>
        public DateTime? BreakViolationWarningTime { get; set; }

        /// <summary>
        /// Gets or sets the break1 label.
        /// </summary>
        /// <value>
        /// The break1 label.
        /// </value>
        public string Break1Label { get; set; }
        /// <summary>
        /// Gets or sets the break1 duration time.
        /// </summary>
        /// <value>
        /// The break1 duration time.
        /// </value>
        public DateTime? Break1DurationTime { get; set; }
        /// <summary>
        /// Gets or sets the break1 repeat time.
        /// </summary>
        /// <value>
        /// The break1 repeat time.
        /// </value>
        public DateTime? Break1RepeatTime { get; set; }
        /// <summary>
        /// Gets or sets the break1 alert time.
        /// </summary>
        /// <value>
        /// The break1 alert time.
        /// </value>
        public DateTime? Break1AlertTime { get; set; }
        /// <summary>
        /// Gets or sets the break1 is un paid.
        /// </summary>
        /// <value>
        /// The break1  is un paid.
        /// </value>
        public bool? Break1IsUnPaid { get; set; }
        /// <summary>
        /// Gets or sets the break1 is active.
        /// </summary>
        /// <value>
        /// The break1  is active.
        /// </value>
        public bool? Break1IsActive { get; set; }
        /// <summary>
        /// Gets or sets the break2 label.
        /// </summary>
        /// <value>
        /// The break2 label.
        /// </value>
        public string Break2Label { get; set; }

        /// <summary>
        /// Gets or sets the break2 duration time.
        /// </summary>
        /// <value>
        /// The break2 duration time.
        /// </value>
        public DateTime? Break2DurationTime { get; set; }
        /// <summary>
        /// Gets or sets the break2 repeat time.
        /// </summary>
        /// <value>
        /// The break2 repeat time.
        /// </value>
        public DateTime? Break2RepeatTime { get; set; }
        /// <summary>
        /// Gets or sets the break2 alert time.
        /// </summary>
        /// <value>
        /// The break2 alert time.
        /// </value>
        public DateTime? Break2AlertTime { get; set; }

        /// <summary>
        /// Gets or sets the break2 is un paid.
        /// </summary>
        /// <value>
        /// The break2 is u npaid.
        /// </value>
        public bool? Break2IsUnPaid { get; set; }
        /// <summary>
        /// Gets or sets the break2 is active.
        /// </summary>
        /// <value>
        /// The break2 is active.
        /// </value>
        public bool? Break2IsActive { get; set; }
    }
}
