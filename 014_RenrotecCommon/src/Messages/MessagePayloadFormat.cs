using System;

namespace Renrotec.Common.Messages
{
    /// <summary>
    /// Undefined is 0, the value an unset field of this type holds.
    /// </summary>
    [Serializable]
    public enum MessagePayloadFormat
    {
        Undefined,
        Xml,
        JSon,
        CompressedXml,
        CompressedJson,
    }
}
