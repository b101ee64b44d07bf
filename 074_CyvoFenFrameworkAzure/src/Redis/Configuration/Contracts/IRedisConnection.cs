/*
 * Read-only view of one named Redis connection: key, address, option string and named value
 * expirations.
 */
using System.Collections.Generic;

namespace CyvoFen.Framework.Azure.Redis.Configuration.Contracts
{
    public interface IRedisConnection
    {
        string Name { get; }
        string AccessKey { get; }
        string CacheAddress { get; }
        string ConnectionOptions { get; }

        IEnumerable<IRedisValueExpiration> Expirations { get; }
    }
}
