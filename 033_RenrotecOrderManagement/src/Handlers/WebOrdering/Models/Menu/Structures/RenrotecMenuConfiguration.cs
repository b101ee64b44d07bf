/*
 * Root of a full menu export: data definitions with game, interface, menu and site sections, a
 * site Guid, a generation timestamp and a version string.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class RenrotecMenuConfiguration
    {
        /// <summary>
        /// Uses the full RenrotecDataDefinitions, not the smaller DataDefinitions.
        /// </summary>
        public RenrotecDataDefinitions DataDefinitions { get; set; }
        public GameDefinitions GameDefinitions { get; set; }
        public InterfaceDefinitions InterfaceDefinitions { get; set; }
        public MenuDefinitions MenuDefinitions { get; set; }
        public DateTime MenuGeneratedDate { get; set; }
        public SiteDefinitions SiteDefinitions { get; set; }
        /// <summary>
        /// Guid here, while SiteDefinitions.SiteId is a string, so comparing them needs conversion.
        /// </summary>
        public Guid SiteId { get; set; }
        public string Version { get; set; }
    }
}
