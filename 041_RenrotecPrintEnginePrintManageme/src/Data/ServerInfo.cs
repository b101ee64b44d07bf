using System;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// Information about the server (employee)
    /// </summary>
    [Serializable]
    public class ServerInfo
    {
        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        public String ServerName { get; set; }
        /// <summary>
        /// Gets or sets the server number.
        /// </summary>
        public String ServerNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the manager.
        /// </summary>
        public String ManagerName { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this is a manager.
        /// </summary>
        public bool IsManager { get; set; }
    }
}
