using System.Runtime.Serialization;

namespace CyvoFen.Scheduler
{
    using System;

    /// <summary>
    /// Maintains information about whether the Endpoint callback for the scheduler
    /// is a restful call to the File Service or a webservice call
    /// </summary>
    public enum EndPointCallBackType
    {
        /// <summary>
        /// Difs is the first member, so it is the value 0 and the default for an unset
        /// EndPointCallBackType.
        /// </summary>
        Difs,
        /// <summary>
        /// Any member added here should go after Restful; inserting one earlier shifts the numeric
        /// values of those below it.
        /// </summary>
        Restful
    }

    /// <summary>
    /// Defines the ScheduleInterval used by the scheduler
    /// </summary>
    public enum ScheduleInterval
    {
        /// <summary>
        /// Values start at 1, so default(ScheduleInterval), which is 0, matches no named member.
        /// </summary>
        Secondly = 1,
        /// <summary>
        /// Keep these numbers fixed; callers may send or store them as integers, and renumbering
        /// would change their meaning.
        /// </summary>
        Minutely = 2,
        Hourly = 3,
        Daily = 4
    };

    /// <summary>
    /// Defines the potential states a scheduled Job can have
    /// </summary>
    [Serializable]
    [DataContract]
    public enum ScheduleState
    {
        /// <summary>
        /// A summary of all possible JobState instances that may occur.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        [EnumMember]
        Normal,
        /// <summary>
        /// A summary of all possible JobState instances that may occur.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        [EnumMember]
        Paused,

        /// <summary>
        /// A summary of all possible JobState instances that may occur.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        [EnumMember]
        Complete,

        /// <summary>
        /// A summary of all possible JobState instances that may occur.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        [EnumMember]
        Error,

        /// <summary>
        /// A summary of all possible JobState instances that may occur.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        [EnumMember]
        Blocked,
        /// <summary>
        /// A summary of all possible JobState instances that may occur.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        [EnumMember]
        None,

        /// <summary>
        /// A summary of all possible JobState instances that may occur.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        [EnumMember]
        NotFound
    };
}
