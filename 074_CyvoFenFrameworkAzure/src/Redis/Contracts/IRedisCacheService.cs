/*
 * Cache contract with delete, typed get and set-with-expiry, each in a blocking form and in an
 * async form that takes a cancellation token first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CyvoFen.Framework.Azure.Redis.Contracts
{
    public interface IRedisCacheService
    {
        bool Delete(string key);
        Task<bool> Delete(CancellationToken ct, string key);
        T Get<T>(string key);
        Task<T> Get<T>(CancellationToken ct, string key);
        void Set<T>(string key, T value, TimeSpan expiryDate);
        Task Set<T>(CancellationToken ct, string key, T value, TimeSpan expiryDate);
    }
}
