/*
 * Implements the cache contract over StackExchange.Redis. Each value is stored as a string
 * produced by the injected serializer and read back with the same serializer. All operations share
 * one multiplexer, which is created on first use from the configuration string and released by
 * Dispose. Reads prefer a replica, writes demand the primary, and deletes run at high priority.
 * The async methods check the token only after each awaited step, so cancellation never aborts a
 * Redis command that is already running, and a cancelled Set may already have stored its value.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using CyvoFen.Framework.Azure.Redis.Contracts;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Serialization.Contracts;

using StackExchange.Redis;

namespace CyvoFen.Framework.Azure.Redis
{
    public class RedisCacheService : IRedisCacheService, IDisposable
    {
        private readonly ISerializer _serializer;
        /// <summary>
        /// Shared by every operation; Dispose sets it to null.
        /// </summary>
        private Lazy<ConnectionMultiplexer> _redisDatabaseConnection;

        /// <summary>
        /// Makes Dispose run its cleanup once; any later call does nothing.
        /// </summary>
        private bool disposedValue;

        public RedisCacheService(string cacheConfiguration, ISerializer serializer)
        {
            _serializer = serializer.ThrowIfNull(nameof(serializer));
            // The multiplexer is created lazily and thread-safely, so construction never connects;
            // while the server is unreachable calls fail until the connection is re-established.
            _redisDatabaseConnection = new Lazy<ConnectionMultiplexer>(() => ConnectMultiplexer(cacheConfiguration), true);
        }

        private static ConnectionMultiplexer ConnectMultiplexer(string cacheConfiguration)
        {
            ConfigurationOptions options = ConfigurationOptions.Parse(cacheConfiguration);
            // With this set to false, Connect returns a multiplexer even when the first connection
            // attempt fails and keeps retrying in the background, instead of throwing.
            options.AbortOnConnectFail = false;
            return ConnectionMultiplexer.Connect(options);
        }

        public bool Delete(string key)
        {
            // Returns true only when a key was actually removed; for a missing key it returns
            // false.
            return _redisDatabaseConnection.Value.GetDatabase().KeyDelete(key, CommandFlags.HighPriority);
        }

        public async Task<bool> Delete(CancellationToken ct, string key)
        {
            // The token never reaches Redis. It is checked only after the delete completes, so a
            // call that reports cancellation may still have deleted the key.
            bool result = await _redisDatabaseConnection.Value.GetDatabase().KeyDeleteAsync(key, CommandFlags.HighPriority);
            ct.ThrowIfCancellationRequested();
            return result;
        }

        public T Get<T>(string key)
        {
            // Reading from a replica means a value just written by Set may not be visible yet.
            RedisValue resultFromCache = _redisDatabaseConnection.Value.GetDatabase().StringGet(key, CommandFlags.PreferSlave);

            // A missing key returns default(T), for example null for a string or 0 for an int, so
            // a stored default and a cache miss look the same to the caller.
            if (resultFromCache != RedisValue.Null)
            {
                // The conversion decodes the stored bytes as UTF-8 text, which matches the string
                // form written by Set.
                return _serializer.Deserialize<T>((string)resultFromCache);
            }

            return default(T);
        }

        public async Task<T> Get<T>(CancellationToken ct, string key)
        {
            RedisValue resultFromCache = await _redisDatabaseConnection.Value.GetDatabase().StringGetAsync(key, CommandFlags.PreferSlave);
            ct.ThrowIfCancellationRequested();

            if (resultFromCache != RedisValue.Null)
            {
                return _serializer.Deserialize<T>((string)resultFromCache);
            }

            return default(T);
        }

        public void Set<T>(string key, T value, TimeSpan expiryDate)
        {
            // The predicate matches a zero or MinValue expiry, and the check runs before the
            // connection is touched.
            expiryDate.ThrowIf(nameof(expiryDate), timespan => timespan == TimeSpan.Zero || timespan == TimeSpan.MinValue);

            IDatabase db = _redisDatabaseConnection.Value.GetDatabase();

            // The serializer returns a stream. Its whole content is read as text, and the reader
            // disposes that stream when the block ends.
            using (StreamReader sr = new StreamReader(_serializer.Serialize(value)))
            {
                string serializedValue = sr.ReadToEnd();

                // When.Always overwrites any existing value and its expiry, and DemandMaster sends
                // the write only to the primary. A false reply is raised as
                // InvalidOperationException naming the key.
                if (!db.StringSet(key, serializedValue, expiryDate, When.Always, CommandFlags.DemandMaster))
                {
                    throw new InvalidOperationException($"Unable to set cache for key {key}");
                }
            }
        }

        public async Task Set<T>(CancellationToken ct, string key, T value, TimeSpan expiryDate)
        {
            expiryDate.ThrowIf(nameof(expiryDate), timespan => timespan == TimeSpan.Zero || timespan == TimeSpan.MinValue);

            IDatabase db = _redisDatabaseConnection.Value.GetDatabase();
            Stream serializedValueStream = _serializer.Serialize(value);

            using (StreamReader sr = new StreamReader(serializedValueStream))
            {
                string serializedValue = await sr.ReadToEndAsync();
                ct.ThrowIfCancellationRequested();

                // The token is checked only after Redis replies, so the value may already be
                // stored when cancellation is reported.
                bool result = await db.StringSetAsync(key, serializedValue, expiryDate, When.Always, CommandFlags.DemandMaster);
                ct.ThrowIfCancellationRequested();

                if (!result)
                {
                    throw new InvalidOperationException($"Unable to set cache for key {key}");
                }
            }
        }

        #region IDisposable Support

        /// <summary>
        /// The multiplexer is disposed only if the lazy factory already ran, so disposing an unused
        /// service never opens a connection just to close it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_redisDatabaseConnection.IsValueCreated)
                    {
                        _redisDatabaseConnection.Value?.Dispose();
                    }
                    _redisDatabaseConnection = null;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Repeated calls are harmless because disposedValue is already true after the first one.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable Support
    }
}
