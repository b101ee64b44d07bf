using System;

namespace Renrotec.TimeClockManagement
{
    /// <summary>
    /// Callers must check the returned flag before using the out value, since a failed attempt
    /// gives no usable manager.
    /// </summary>
    public interface ITimeClockFactory
    {
        /// <summary>
        /// Trys to get time clock manager.
        /// </summary>
        /// <param name="timeClockManager">The time clock manager.</param>
        /// <returns>A flag indicating whether manager has been successfully retrieved or not.</returns>
        Boolean TryGetTimeClockManager(out ITimeClockManager timeClockManager);
    }
}
