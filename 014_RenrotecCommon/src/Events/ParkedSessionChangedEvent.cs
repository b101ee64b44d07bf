namespace Renrotec.Common.Events
{
    /// <summary>
    /// The sender-plus-args shape lets this back a standard .NET event.
    /// </summary>
    public delegate void ParkedSessionChangedEventHandler(object sender, ParkedSessionChangedEventArgs e);
}
