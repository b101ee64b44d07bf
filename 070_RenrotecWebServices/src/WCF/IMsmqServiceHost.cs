namespace Renrotec.WebServices.WCF
{
    /// <summary>
    /// Marks the service hosts of the MSMQ data-bridge queues; RenrotecServices resolves them all
    /// from the container and opens them after the web service hosts.
    /// </summary>
    public interface IMsmqServiceHost
    {
    }
}
