/*
 * Tests shared helpers: day parts in the business calendar, settings in SystemSettings, TimedLock,
 * sequential identifiers and message preparation. The calendar tests use a fixed UTC-5 zone and a
 * Friday 22:00 to 02:00 day part; the settings tests install a built setting on the SystemSettings
 * singleton through a non-public method before reading; the lock tests drive the static TimedLock
 * with fresh Guids, short expiries and sleeps. Several of these are singletons or static, so state
 * one test sets, such as the restaurant zone and day parts, stays for later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using NodaTime;
using Renrotec.Common;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Restaurant;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Xunit;

namespace Backend.Tests
{
    public class BusinessCalendarTests
    {
        /// <summary>
        /// A fixed offset has no daylight change, so InZoneStrictly in At never meets a skipped or
        /// repeated local time.
        /// </summary>
        private static readonly DateTimeZone Zone = DateTimeZone.ForOffset(Offset.FromHours(-5));

        /// <summary>
        /// End before start makes the day part run past midnight, Friday 22:00 to Saturday 02:00.
        /// </summary>
        private static DayPart LateNight() => new DayPart
        {
            DayPartId = Guid.NewGuid(),
            StartTimeOfDay = new LocalTime(22, 0),
            EndTimeOfDay = new LocalTime(2, 0),
            DaysOfWeek = new List<DayOfWeek> { DayOfWeek.Friday }
        };

        private static ZonedDateTime At(int day, int hour) =>
            new LocalDateTime(2024, 3, day, hour, 30).InZoneStrictly(Zone); // 2024-03-01 is a Friday

        [Fact]
        public void DayPartPastMidnight_BelongsToTheDayItStarted()
        {
            var calendar = new BusinessCalendar(OrderEntryConfiguration.Instance);
            var dayPart = LateNight();

            Assert.True(calendar.IsInDayPart(dayPart, At(1, 23)));   // Friday 23:30
            Assert.True(calendar.IsInDayPart(dayPart, At(2, 1)));    // Saturday 01:30, started Friday
            Assert.False(calendar.IsInDayPart(dayPart, At(2, 23)));  // Saturday night is not allowed
            Assert.False(calendar.IsInDayPart(dayPart, At(1, 12)));  // Friday noon is outside
        }

        [Fact]
        public void ActiveDayPartsForTime_UsesTheRestaurantTimeZone()
        {
            var configuration = OrderEntryConfiguration.Instance;
            var dayPart = LateNight();
            // These writes go to the shared configuration singleton and remain after the test.
            configuration.Restaurant.SystemTimeZone = Zone;
            configuration.Restaurant.DayParts = new Dictionary<Guid, DayPart> { { dayPart.DayPartId, dayPart } };
            var calendar = new BusinessCalendar(configuration);

            var fridayNightLocal = At(1, 23).ToInstant();        // 04:30 UTC on Saturday
            var fridayEveningLocal = At(1, 20).ToInstant();

            // 23:30 local counts as inside the Friday day part although the instant is already
            // Saturday in UTC, so the calendar works in the restaurant zone; 20:30 local falls
            // before 22:00.
            Assert.Equal(new[] { dayPart }, calendar.ActiveDayPartsForTime(fridayNightLocal));
            Assert.Empty(calendar.ActiveDayPartsForTime(fridayEveningLocal));
        }
    }

    public class SettingsTests
    {
        private static void Load(Dictionary<string, string> timeClock, Dictionary<string, string> root)
        {
            Func<Dictionary<string, string>, Dictionary<string, Setting>> toSettings = d =>
                d.ToDictionary(p => p.Key, p => new Setting { Name = p.Key, Value = p.Value });
            var systemSetting = new SystemSetting { Settings = toSettings(root) };
            systemSetting.Subsystems.Add("TimeClock", new SubsystemSetting { Name = "TimeClock", Settings = toSettings(timeClock) });
            // SetSystemSettingForTest is non-public, so reflection installs the built setting on
            // the singleton.
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { systemSetting });
        }

        [Fact]
        public void GetSetting_RootOnlyWithoutSubsystem_MissingValueIsEmpty()
        {
            Load(new Dictionary<string, string> { { "IsDailyOvertimeEnabled", "true" } },
                 new Dictionary<string, string> { { "EnterpriseDataIntegrationEnabled", "true" } });

            Assert.Equal("true", SystemSettings.Instance.GetSettingValue("", "EnterpriseDataIntegrationEnabled"));
            // A named subsystem does not fall back to root settings: TimeClock lacks the key, so
            // the result is null.
            Assert.Null(SystemSettings.Instance.GetSetting("TimeClock", "EnterpriseDataIntegrationEnabled"));
            // An unknown subsystem gives an empty string, even for a key another subsystem holds.
            Assert.Equal(string.Empty, SystemSettings.Instance.GetSettingValue("Unknown", "IsDailyOvertimeEnabled"));
            Assert.True(ServerSystemSetting.IsEnterpriseDataIntegrationEnabled);
        }

        [Fact]
        public void OvertimeRules_CopyOnlyEnabledTiers_AndUnparsableValuesKeepDefaults()
        {
            Load(new Dictionary<string, string>
                {
                    { "IsDailyOvertimeEnabled", "true" },
                    { "DailyOvertimeHoursThreshold", "not a number" },
                    { "DailyOvertimeMultiplier", "2" },
                    { "IsWeeklyOvertimeEnabled", "yes" },
                    { "WeeklyOvertimeHoursThreshold", "40" },
                },
                new Dictionary<string, string>());

            var rules = SystemSettings.Instance.GetOvertimeRules();

            Assert.True(rules.DailyOvertimeEnabled);
            // Daily overtime is on but its threshold does not parse, so it keeps 24, while the
            // parsable multiplier becomes 2.
            Assert.Equal(24m, rules.DailyOvertimeHoursThreshold);
            Assert.Equal(2m, rules.DailyOvertimeMultiplier);
            Assert.False(rules.WeeklyOvertimeEnabled);   // "yes" is not a bool
            // Weekly overtime stays off, so its threshold of 40 is not copied and stays 0.
            Assert.Equal(0m, rules.WeeklyOvertimeHoursThreshold);
        }
    }

    public class TimedLockTests
    {
        private static readonly TimeSpan Short = TimeSpan.FromMilliseconds(50);

        [Fact]
        public void HeldLock_TimesOut_UntilItExpires()
        {
            var id = Guid.NewGuid();
            // This lock is never disposed, so only its 300 ms expiry frees it.
            TimedLock.Lock(id, TimeSpan.Zero, TimeSpan.FromMilliseconds(300));

            // A 50 ms wait is shorter than the time left on the held lock, so the second request
            // times out.
            Assert.Throws<TimeoutException>(() => TimedLock.Lock(id, Short, TimeSpan.FromSeconds(1)));

            // 350 ms passes the 300 ms expiry, so a zero wait then succeeds.
            Thread.Sleep(350);
            using (TimedLock.Lock(id, TimeSpan.Zero, TimeSpan.FromSeconds(1), LockOriginator.OrderEntry))
            {
                Assert.Equal(LockOriginator.OrderEntry, TimedLock.GetLockOriginator(id));
            }
            // Disposing the lock releases it at once, well before its one second expiry.
            Assert.False(TimedLock.IsLocked(id));
        }

        [Fact]
        public void HeldLock_IsTaken_WhenItExpiresWithinTheWait()
        {
            var id = Guid.NewGuid();
            TimedLock.Lock(id, TimeSpan.Zero, TimeSpan.FromMilliseconds(200));

            // The 2 s wait outlasts the first lock's 200 ms expiry, so the lock is granted within
            // the wait.
            using (TimedLock.Lock(id, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1), LockOriginator.OrderEntry))
            {
                Assert.Equal(LockOriginator.OrderEntry, TimedLock.GetLockOriginator(id));
            }
        }

        [Fact]
        public void SystemRequest_TakesOverAnNSPayLock_ButNotTheOtherWay()
        {
            var id = Guid.NewGuid();
            TimedLock.Lock(id, TimeSpan.Zero, TimeSpan.FromMinutes(1), LockOriginator.NSPay);
            // A System request with zero wait takes over the held NSPay lock.
            TimedLock.Lock(id, TimeSpan.Zero, TimeSpan.FromMinutes(1), LockOriginator.System);

            Assert.Equal(LockOriginator.System, TimedLock.GetLockOriginator(id));
            // The reverse is refused: an NSPay request waits 50 ms, then times out against the
            // System lock.
            Assert.Throws<TimeoutException>(() => TimedLock.Lock(id, Short, TimeSpan.FromMinutes(1), LockOriginator.NSPay));
            // The first tuple item is false because the lock now belongs to System.
            Assert.False(TimedLock.ReleaseNSPayLock(id).Item1);
        }

        [Fact]
        public void PurgeExpiredLocks_RemovesOnlyExpired()
        {
            var expired = Guid.NewGuid();
            var live = Guid.NewGuid();
            TimedLock.Lock(expired, TimeSpan.Zero, Short);
            TimedLock.Lock(live, TimeSpan.Zero, TimeSpan.FromMinutes(1));
            // 100 ms lets the 50 ms lock expire while the one minute lock stays live.
            Thread.Sleep(100);

            TimedLock.PurgeExpiredLocks();

            Assert.False(TimedLock.IsLocked(expired));
            Assert.True(TimedLock.IsLocked(live));
        }
    }

    public class SequentialIdentifierTests
    {
        [Fact]
        public void CreateSequentialIdentifier_GivesIncreasingVersion1Ids()
        {
            var ids = Enumerable.Range(0, 3).Select(_ => Win32Wrapper.CreateSequentialIdentifier()).ToList();
            var timestamps = ids.Select(g =>
            {
                var b = g.ToByteArray();
                // Rebuilds the 60-bit timestamp from the little-endian byte array: bytes 0 to 3
                // are the low 32 bits, bytes 4 and 5 the next 16, bytes 6 and 7 the top 12 after
                // masking off the version nibble.
                return ((long)(BitConverter.ToUInt16(b, 6) & 0x0FFF) << 48) | ((long)BitConverter.ToUInt16(b, 4) << 32) | BitConverter.ToUInt32(b, 0);
            }).ToList();

            // The high nibble of byte 7 is the version, required to be 1 for every id.
            Assert.All(ids, g => Assert.Equal(0x10, g.ToByteArray()[7] & 0xF0));
            Assert.True(timestamps[0] < timestamps[1] && timestamps[1] < timestamps[2]);
        }
    }

    public class RenrotecMessageTests
    {
        [Fact]
        public void PrepareRenrotecMessage_WritesTheEventActionItIsGiven()
        {
            var xml = System.Xml.Linq.XDocument.Parse(Renrotec.Common.Messages.RenrotecMessage.PrepareRenrotecMessage(Renrotec.Common.Topic.RenrotecTopic.PaymentOut,
                Renrotec.Common.Events.RenrotecEvent.CashPayment, "CashPayment", Renrotec.Common.Messages.MessagePriorityType.Normal,
                new List<Renrotec.Common.Messages.MessageInfo> { new Renrotec.Common.Messages.MessageInfo { Name = "CashPayment", Value = string.Empty } }));

            // The root's Action attribute carries the event action string passed in.
            Assert.Equal("CashPayment", (string)xml.Root.Attribute("Action"));
        }
    }
}
