/*
 * An internal interface with a single void entry point that takes one UserSession.
 */
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;

namespace CyvoFen.Reporting.BI.Interfaces
{
    interface IUserSessionProcessor
    {
        void ProcessUserSession(UserSession userSession);
    }
}
