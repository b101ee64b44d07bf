/*
 * A received message: its identifier, typed body and a mutable dictionary of properties.
 */
using System.Collections.Generic;

namespace CyvoFen.Framework.Azure.ServiceBus.Contracts
{
    public interface IMessage<T>
    {
        string Id { get; }
        T Body { get; }
        Dictionary<string, object> Properties { get; }
    }
}
