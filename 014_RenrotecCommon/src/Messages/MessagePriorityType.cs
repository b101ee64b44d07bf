using System;

namespace Renrotec.Common.Messages
{
    [Serializable]
    public enum MessagePriorityType
    {
        Normal,
        Low,
        High
    }
}
