// Stand-in for Microsoft.Owin.PathString (Katana): a request path or path base, empty or starting with '/'.
using System;

namespace Microsoft.Owin
{
    public struct PathString : IEquatable<PathString>
    {
        public static readonly PathString Empty = new PathString(string.Empty);

        private readonly string _value;

        public PathString(string value)
        {
            if (!string.IsNullOrEmpty(value) && value[0] != '/')
            {
                throw new ArgumentException("The path in 'value' must start with '/'.", "value");
            }
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }

        public bool HasValue
        {
            get { return !string.IsNullOrEmpty(_value); }
        }

        public bool StartsWithSegments(PathString other, out PathString remaining)
        {
            string value1 = Value ?? string.Empty;
            string value2 = other.Value ?? string.Empty;
            if (value1.StartsWith(value2, StringComparison.OrdinalIgnoreCase))
            {
                if (value1.Length == value2.Length || value1[value2.Length] == '/')
                {
                    remaining = new PathString(value1.Substring(value2.Length));
                    return true;
                }
            }
            remaining = Empty;
            return false;
        }

        public PathString Add(PathString other)
        {
            return new PathString((Value ?? string.Empty) + other.Value);
        }

        public bool Equals(PathString other)
        {
            return string.Equals(_value ?? string.Empty, other._value ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is PathString && Equals((PathString)obj);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_value ?? string.Empty);
        }

        public override string ToString()
        {
            // This stub returns the raw value; Katana's PathString.ToString returns the escaped
            // ToUriComponent form.
            return _value ?? string.Empty;
        }
    }
}
