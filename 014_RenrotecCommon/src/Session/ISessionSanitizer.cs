namespace Renrotec.Common.Session
{
    /// <summary>
    /// Internal, so only this assembly can implement or call sanitizers.
    /// </summary>
    internal interface ISessionSanitizer
    {
        void Sanitize(UserSession session);
    }
}
