using System.Collections.Generic;

namespace System
{
    public static class StringExtensions
    {
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Breaks text into lines of at most maxLength characters, at spaces where it can; a word
        /// longer than a line is cut.
        /// </summary>
        public static IEnumerable<string> WrapStringToWords(this string text, int maxLength)
        {
            var line = string.Empty;
            foreach (var word in (text ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var rest = word;
                if (line.Length > 0 && line.Length + 1 + rest.Length > maxLength)
                {
                    yield return line;
                    line = string.Empty;
                }
                while (rest.Length > maxLength)
                {
                    yield return rest.Substring(0, maxLength);
                    rest = rest.Substring(maxLength);
                }
                line = line.Length == 0 ? rest : line + " " + rest;
            }
            if (line.Length > 0)
                yield return line;
        }
    }
}
