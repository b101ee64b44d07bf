using StackExchange.Redis;

namespace TorveTec.Infrastructure.Storage
{
    /// <summary>
    /// The one Redis connection of the process, opened by the service host at start.
    /// </summary>
    public static class Redis
    {
        public static ConnectionMultiplexer Multiplexer { get; set; }
    }
}
