/*
 * Frames objects as PAX terminal messages and reads replies back into them, driven only by the
 * attributes on their properties. Serialize writes the command, the version and then the values
 * WriteMembers collects from index 3 on, wrapped in STX, ETX and an LRC byte. Deserialize checks
 * the frame and hands the FS-split fields to ReadMembers. WriteValue and ReadValue turn single
 * values into text and back, recursing into US-separated groups and KEY=value groups, so nested
 * classes follow the same index rules as messages. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrotec.PaymentProcessor.Adapter.PAX.Serialization
{
    /// <summary>
    /// PAX terminal framing: STX, fields separated by FS, ETX, then the LRC (XOR of every byte
    /// after STX up to and including ETX). A request starts with its command and the protocol
    /// version; a reply starts with status, command, version and response code, so member index 0
    /// of a reply class is the first field. Amounts travel in cents.
    /// </summary>
    public class PaxMessageFormatter
    {
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const char FS = (char)0x1C;
        public const char US = (char)0x1F;
        public const string Version = "1.28";

        /// <summary>
        /// A class without PaxMessageAttribute is rejected before anything reaches the stream, so a
        /// failed call writes no bytes.
        /// </summary>
        public void Serialize(Stream stream, object message)
        {
            var messageAttribute = message.GetType().GetCustomAttribute<PaxMessageAttribute>();
            if (messageAttribute == null)
            {
                throw new SerializationException(message.GetType().Name + " is not a PAX message");
            }

            // Positions 0 to 2 are the status slot (replies only), command and version.
            var fields = new List<string> { messageAttribute.Command, Version };
            var values = WriteMembers(message);
            // Members indexed 0 to 2 are never written; once trailing empties are trimmed, a
            // message whose last value sits below index 3 goes out as just the command and
            // version.
            for (int i = 3; i < values.Count; i++)
            {
                fields.Add(values[i]);
            }

            // Encoding.ASCII turns any character outside ASCII into '?', and the LRC is computed
            // over those encoded bytes.
            var body = Encoding.ASCII.GetBytes(string.Join(FS.ToString(), fields));
            stream.WriteByte(STX);
            stream.Write(body, 0, body.Length);
            stream.WriteByte(ETX);
            // Example: a body of the two bytes 0x41 0x31 gives 0x41 XOR 0x31 = 0x70, and 0x70 XOR
            // ETX = 0x73 is the byte sent.
            stream.WriteByte(Lrc(body));
        }

        public T Deserialize<T>(byte[] data) where T : new()
        {
            int start = Array.IndexOf(data, STX);
            // Only the first STX and the first ETX after it count; bytes before STX or after the
            // LRC byte are ignored.
            int end = Array.IndexOf(data, ETX, start + 1);
            if (start < 0 || end < 0)
            {
                throw new SerializationException("PAX reply is not framed by STX/ETX");
            }

            var body = new byte[end - start - 1];
            Array.Copy(data, start + 1, body, 0, body.Length);
            // The LRC is compared only when a byte follows ETX, so a reply that ends right at ETX
            // is accepted without a check.
            if (end + 1 < data.Length && data[end + 1] != Lrc(body))
            {
                throw new SerializationException("PAX reply LRC mismatch");
            }

            var result = new T();
            // The fields are split with nothing removed, so reply member indexes count from the
            // first field after STX.
            ReadMembers(result, Encoding.ASCII.GetString(body).Split(FS));
            return result;
        }

        private static byte Lrc(byte[] body)
        {
            byte lrc = 0;
            foreach (var b in body)
            {
                lrc ^= b;
            }
            return (byte)(lrc ^ ETX);
        }

        private static IEnumerable<Tuple<PropertyInfo, PaxFieldAttribute>> Members(Type type)
        {
            // Non-public properties count as well; a property without PaxFieldAttribute is ignored
            // in both directions.
            return type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Select(p => Tuple.Create(p, p.GetCustomAttribute<PaxFieldAttribute>()))
                .Where(t => t.Item2 != null)
                .OrderBy(t => t.Item2.Index);
        }

        private static List<string> WriteMembers(object obj)
        {
            var values = new List<string>();
            foreach (var member in Members(obj.GetType()))
            {
                // Gaps between indexes become empty fields, so members at 3 and 5 give ["", "",
                // "", a, "", b]; two members with the same index keep the later one's value.
                while (values.Count <= member.Item2.Index)
                {
                    values.Add(string.Empty);
                }
                values[member.Item2.Index] = WriteValue(member.Item1.GetValue(obj), member.Item2);
            }

            // Trailing empty fields are left off.
            while (values.Count > 0 && values[values.Count - 1].Length == 0)
            {
                values.RemoveAt(values.Count - 1);
            }
            return values;
        }

        private static string WriteValue(object value, PaxFieldAttribute field)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var type = value.GetType();
            if (type.GetCustomAttribute<PaxObjectAttribute>() != null)
            {
                // Inside a group, index 0 is the first sub-field, and the nested call also trims
                // that group's trailing empty sub-fields.
                return string.Join(US.ToString(), WriteMembers(value));
            }
            if (type.GetCustomAttribute<PaxDictionaryObjectAttribute>() != null)
            {
                // Only public properties with PaxDictionaryFieldAttribute and a non-null value are
                // written; nested values are formatted with no field attribute, so FixedDigits and
                // EmitEmptyForFalse do not apply there.
                return string.Join(US.ToString(), type.GetProperties()
                    .Select(p => new { Attribute = p.GetCustomAttribute<PaxDictionaryFieldAttribute>(), Value = p.GetValue(value) })
                    .Where(p => p.Attribute != null && p.Value != null)
                    .Select(p => p.Attribute.FieldName + "=" + WriteValue(p.Value, null)));
            }
            if (value is bool)
            {
                // False writes "0" unless EmitEmptyForFalse asks for an empty field; with no
                // attribute, as inside dictionary groups, it is always "0".
                return (bool)value ? "1" : (field != null && field.EmitEmptyForFalse ? string.Empty : "0");
            }
            if (value is decimal)
            {
                // Amounts go out as whole cents, with decimal.Round's default banker's rounding of
                // a half cent: 12.345 becomes "1234", 12.355 becomes "1236".
                return decimal.Round((decimal)value * 100m).ToString("0", CultureInfo.InvariantCulture);
            }

            // Enums travel as their numeric value, never as their name.
            string text = type.IsEnum
                ? Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);

            // Padding sits in this last branch only, so FixedDigits has no effect on decimals or
            // bools; "7" with FixedDigits 3 becomes "007", and longer text is not cut.
            if (field != null && field.FixedDigits > 0)
            {
                text = text.PadLeft(field.FixedDigits, '0');
            }
            return text;
        }

        private static void ReadMembers(object target, string[] values)
        {
            var read = new Dictionary<int, string>();
            // A member left out of the reply moves every later member up one position.
            int skipped = 0;
            foreach (var member in Members(target.GetType()))
            {
                var field = member.Item2;
                // Example: members at 4, 5 and 6 with member 4 skipped give member 5 position 4
                // and member 6 position 5, so each skip shifts every later member one field to the
                // left.
                int position = field.Index - skipped;

                var condition = member.Item1.GetCustomAttribute<PaxFieldConditionAttribute>();
                string conditionValue;
                // The condition is honoured only when the field it names was already read in this
                // pass; if that field was skipped, not yet read or beyond the reply, this member
                // is read normally. read is keyed by Index, not by the shifted position.
                if (condition != null && read.TryGetValue(condition.Index, out conditionValue) && conditionValue == condition.MustNotBeEqualTo)
                {
                    skipped++;
                    continue;
                }

                if (position >= values.Length)
                {
                    // Members past the end of the reply keep whatever value the new instance gave
                    // them.
                    break;
                }

                string value = values[position];
                // The pattern is anchored with ^ and $, so it must match the whole value; on a
                // match the same value is offered to the next member.
                if (!string.IsNullOrEmpty(field.SkipFieldIfPatternMatch) && Regex.IsMatch(value, "^" + field.SkipFieldIfPatternMatch + "$"))
                {
                    skipped++;
                    continue;
                }

                read[field.Index] = value;
                member.Item1.SetValue(target, ReadValue(value, member.Item1.PropertyType));
            }
        }

        private static object ReadValue(string value, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (string.IsNullOrEmpty(value))
            {
                // An empty field gives "" for strings, the default for non-nullable value types
                // (0, false, the enum's zero value) and null for nullable types and other classes.
                return underlying == typeof(string) ? value : (type.IsValueType && underlying == type ? Activator.CreateInstance(type) : null);
            }

            if (underlying.GetCustomAttribute<PaxObjectAttribute>() != null)
            {
                var group = Activator.CreateInstance(underlying);
                ReadMembers(group, value.Split(US));
                return group;
            }
            if (underlying.GetCustomAttribute<PaxDictionaryObjectAttribute>() != null)
            {
                var group = Activator.CreateInstance(underlying);
                // Each pair is split at its first '=' only, so "A=1=2" gives key A with value
                // "1=2"; pieces without '=' are dropped, and a repeated key makes ToDictionary
                // throw.
                var pairs = value.Split(US).Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
                foreach (var property in underlying.GetProperties())
                {
                    var attribute = property.GetCustomAttribute<PaxDictionaryFieldAttribute>();
                    string text;
                    if (attribute != null && pairs.TryGetValue(attribute.FieldName, out text))
                    {
                        // Keys missing from the field leave their properties at their defaults.
                        property.SetValue(group, ReadValue(text, property.PropertyType));
                    }
                }
                return group;
            }
            if (underlying == typeof(string))
            {
                return value;
            }
            if (underlying == typeof(bool))
            {
                // Only "1" or a case-insensitive "true" read as true; any other text is false.
                return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (underlying == typeof(decimal))
            {
                // Cents come back as currency: "1234" becomes 12.34; text decimal.Parse cannot
                // read throws FormatException out of Deserialize.
                return decimal.Parse(value, CultureInfo.InvariantCulture) / 100m;
            }
            if (underlying.IsEnum)
            {
                long number;
                // A number is converted with Enum.ToObject without checking that it is a defined
                // member; other text is matched to a member name, ignoring case.
                return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                    ? Enum.ToObject(underlying, number)
                    : Enum.Parse(underlying, value, true);
            }
            // Convert.ChangeType throws for target types that do not implement IConvertible.
            return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
        }
    }
}
