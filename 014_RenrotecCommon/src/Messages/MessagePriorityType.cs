using System;

namespace Renrotec.Common.Messages
{
    /// <summary>
    /// Numbered implicitly; Normal is 0, the default for an unset field.
    /// </summary>
    [Serializable]
    public enum MessagePriorityType
    {
        Normal,
        Low,
        High,
        DefaultSetting,
        HighPriority,
        Highest,
        Information,
        LowPriority,
        Medium,
        NonUrgent,
        Text,
    }
}
