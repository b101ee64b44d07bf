/*
 * Private enum naming the six session-lock steps SessionManager distinguishes, from request and
 * reply through acquire, override and release.
 */
namespace Renrotec.SessionManagement
{
    public partial class SessionManager : ISessionManager
    {
        private enum SessionLockAction
        {
            LockRequest,
            LockRequestAccept,
            LockRequestDeny,
            LockAcquire,
            LockOverrideAcquire,
            LockRelease
        }
    }
}
