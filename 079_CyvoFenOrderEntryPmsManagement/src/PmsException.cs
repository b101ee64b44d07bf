/*
 * Carries an error message, optionally wrapping the exception that caused it, by passing both
 * constructors straight to System.Exception.
 */
using System;

namespace CyvoFen.OrderEntry.PmsManagement
{
    public class PmsException : Exception 
    {
        // Constructors must call the base class versions

        public PmsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException, so its details and stack trace stay
        /// visible.
        /// </summary>
        public PmsException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
