/*
 * Adds IsEmpty to Guid, which is true exactly when the value equals Guid.Empty.
 */
using System;

namespace CyvoFen.Framework.Core
{
    public static class GuidExtensions
    {
        public static bool IsEmpty(this Guid value)
        {
            return value == Guid.Empty;
        }
    }
}
