using Renrotec.Common.Exceptions;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Integer result - a positive integer or 0 for success, -1 for failure, -2 or less indicates specific error.
    /// Also includes messages for all errors.
    /// </summary>
    internal sealed class StatusInt
    {
        /// <summary>
        /// Zero or positive is success, -1 failure, -2 or lower a specific error.
        /// </summary>
        public int code { get; set; }

        public string message { get; set; }

        /// <summary>
        /// Number of results the service reports for the call.
        /// </summary>
        public int count_results { get; set; }
    }
}
