namespace Renrotec.Common.Events
{
    /// <summary>
    /// The argument type is SocketDispatchEventArgs, without "Message" in its name.
    /// </summary>
    public delegate void SocketDispatchMessageEventHandler(object sender, SocketDispatchEventArgs e);
}
