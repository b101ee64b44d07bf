namespace CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts
{
    /// <summary>
    /// A queue; it carries only the shared service bus settings.
    /// </summary>
    public interface IQueueElement : IServiceBusElement
    {
    }
}
