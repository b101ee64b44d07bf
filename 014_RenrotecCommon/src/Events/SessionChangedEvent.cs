namespace Renrotec.Common.Events
{
    /// <summary>
    /// Follows the usual sender and event-args pattern for .NET event declarations.
    /// </summary>
    public delegate void SessionChangedEventHandler(object sender, SessionChangedEventArgs e);
}
