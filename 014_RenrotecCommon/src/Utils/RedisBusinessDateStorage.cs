/*
 * Stores the current business date and its start moment in Redis as ISO text through NodaTime
 * patterns. Both values are written in one multi-key set. Reads return null when a key is missing
 * or its text does not parse.
 */
using NodaTime;
using NodaTime.Text;
using StackExchange.Redis;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.Common.Utils
{
    /// <summary>
    /// Reads/writes BusinessDate/time to/from redis.
    /// </summary>
    public class RedisBusinessDateStorage : IBusinessDateStorage
    {
        private readonly IDatabase _db;
        private static readonly LocalDatePattern RedisLocalDatePattern = LocalDatePattern.Iso;
        private static readonly LocalDateTimePattern RedisLocalDateTimePattern = LocalDateTimePattern.ExtendedIso;
        private static readonly OffsetDateTimePattern RedisOffsetDateTimePattern = OffsetDateTimePattern.ExtendedIso;

        public RedisBusinessDateStorage(IDatabase db)
        {
            _db = db;
        }

        public LocalDate? GetCurrentBusinessDate()
        {
            // Casting a missing Redis value to string yields null, which is why the null check
            // covers an absent key.
            var x = (string)_db.StringGet(RedisKeys.CurrentBusinessDate());
            if (x != null)
            {
                var parsed = RedisLocalDatePattern.Parse(x);
                if (parsed.Success) return parsed.Value;
            }
            return null;
        }

        public void SetCurrentBusinessDate(LocalDate businessDate, OffsetDateTime businessDateStartDateTime)
        {
            var sBd = RedisLocalDatePattern.Format(businessDate);
            var sBdStart = RedisOffsetDateTimePattern.Format(businessDateStartDateTime);

            // Sending both pairs in one StringSet call writes the date and its start time together
            // rather than as two separate sets.
            _db.StringSet(new[]
                {
                    new KeyValuePair<RedisKey, RedisValue>(RedisKeys.CurrentBusinessDate(), sBd),
                    new KeyValuePair<RedisKey, RedisValue>(RedisKeys.CurrentBusinessDateStartTime(), sBdStart)
                }
                );
        }

        /// <summary>
        /// Tries the offset-aware pattern first, then the pattern without an offset. A stored value
        /// that carries no offset part is read with the caller's currentOffset attached.
        /// </summary>
        public OffsetDateTime? GetCurrentBusinessDateStartTime(Offset currentOffset)
        {
            var x = (string)_db.StringGet(RedisKeys.CurrentBusinessDateStartTime());
            if (x != null)
            {
                var parsedOffset = RedisOffsetDateTimePattern.Parse(x);
                if (parsedOffset.Success) return parsedOffset.Value;

                var parsedLocal = RedisLocalDateTimePattern.Parse(x);
                if (parsedLocal.Success) return parsedLocal.Value.WithOffset(currentOffset);
            }
            return null;
        }
    }
}
