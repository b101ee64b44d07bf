/*
 * Pairs a name with a time span used as a value's expiration.
 */
using System;

namespace CyvoFen.Framework.Azure.Redis.Configuration.Contracts
{
    public interface IRedisValueExpiration
    {
        string Name { get; }
        TimeSpan ValueExpiration { get; }
    }
}
