/*
 * Read-only view of Redis settings, made up of named connections.
 */
using System.Collections.Generic;

namespace CyvoFen.Framework.Azure.Redis.Configuration.Contracts
{
    public interface IRedisConfiguration
    {
        IEnumerable<IRedisConnection> Connections { get; }
    }
}
