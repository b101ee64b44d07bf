using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.Objects
{
    /// <summary>
    /// The site server the inspector talks to: the base address of its web services and the names
    /// of its menu items, components and serving options by id.
    /// </summary>
    public class RenrotecServer
    {
        public RenrotecServer()
        {
            MenuItems = new Dictionary<Guid, string>();
            Components = new Dictionary<Guid, string>();
            ServingOptions = new Dictionary<Guid, string>();
        }

        /// <summary>
        /// Base address of the web services, e.g. http://localhost:8081.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// The user and device that requests made through this server are made for.
        /// </summary>
        public Guid UserId { get; set; }
        public Guid DeviceId { get; set; }

        public Dictionary<Guid, string> MenuItems { get; set; }
        public Dictionary<Guid, string> Components { get; set; }
        public Dictionary<Guid, string> ServingOptions { get; set; }
    }
}
