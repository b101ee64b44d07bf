using System;

namespace Renrotec.PaymentProcessor.Adapter.PAX.Serialization
{
    /// <summary>
    /// Names the PAX command a class is sent as, or answers to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PaxMessageAttribute : Attribute
    {
        public string Command { get; private set; }

        public PaxMessageAttribute(string command)
        {
            this.Command = command;
        }
    }

    /// <summary>
    /// Position of a member in its message (fields split by FS) or in its group (sub-fields split
    /// by US).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PaxFieldAttribute : Attribute
    {
        public int Index { get; private set; }

        /// <summary>
        /// Pads a number with leading zeros to this many digits.
        /// </summary>
        public int FixedDigits { get; set; }

        /// <summary>
        /// Writes a false value as an empty field.
        /// </summary>
        public bool EmitEmptyForFalse { get; set; }

        /// <summary>
        /// On reading, a value matching this pattern belongs to the next member, so this one is
        /// skipped.
        /// </summary>
        public string SkipFieldIfPatternMatch { get; set; }

        public PaxFieldAttribute(int index)
        {
            this.Index = index;
        }
    }

    /// <summary>
    /// Marks a group written as US separated sub-fields in one field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PaxObjectAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a group written as KEY=value pairs separated by US.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PaxDictionaryObjectAttribute : Attribute
    {
    }

    /// <summary>
    /// A field that is present only when the field at Index differs from MustNotBeEqualTo.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PaxFieldConditionAttribute : Attribute
    {
        public int Index { get; private set; }

        public string MustNotBeEqualTo { get; set; }

        public PaxFieldConditionAttribute(int index)
        {
            this.Index = index;
        }
    }
}
