/*
 * Holds a login-failure count, a lockout duration and an optional end time, plus limits from
 * UserLockoutOptions. The options are get-only initializers, so every instance has five attempts,
 * a five-second increment and a thirty-second cap.
 */
using System;

namespace Renrotec.DAL.DTO.Roles
{
    public class UserLockoutOptions
    {
        public int MaxInvalidLoginAttempts { get; } = 5;
        public TimeSpan LockoutDurationIncrement { get; } = TimeSpan.FromSeconds(5);
        public TimeSpan MaxLockoutDuration { get; } = TimeSpan.FromSeconds(30);
    }

    public class UserLockout
    {
        public UserLockoutOptions Options { get; } = new UserLockoutOptions();
        public int InvalidLoginAttempts { get; set; }
        public TimeSpan LockoutDuration { get; set; }
        public DateTime? LockoutEndDate { get; set; }
    }
}
