using System;
using Renrotec.Common.Exceptions;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Boolean status used by login and offline content; true means success.
    /// </summary>
    internal sealed class StatusBoolean
    {
        /// <summary>
        /// Boolean result: true for success 0 for failure
        /// </summary>
        public bool code { get; set; }

        /// <summary>
        /// A log message, e.g. Control palyer has accepted the command: login.
        /// </summary>
        public string message { get; set; }
    }
}
