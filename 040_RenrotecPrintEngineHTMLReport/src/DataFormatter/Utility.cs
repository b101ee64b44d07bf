/*
 * String helpers for receipt layout: fixed-width chunking of text, a variant that first splits on
 * line breaks, and extension methods that substitute a default for null, empty or whitespace-only
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.PrintEngine.HTMLReport.DataFormatter
{
    static class Utility
    {
        /// <summary>
        /// Lazily yields consecutive chunks of windowSize characters, the last one possibly
        /// shorter: abcdefg with size 3 gives abc, def, g. Null or empty input yields nothing.
        /// </summary>
        public static IEnumerable<string> SplitString(string source, Int32 windowSize)
        {
            if (string.IsNullOrEmpty(source))
            {
                source = "";
            }

            int length = source.Length;
            int windowStart = 0;

            while (windowStart < length)
            {
                yield return source.Substring(windowStart, Math.Min(windowSize, length - windowStart));
                windowStart += windowSize;
            }
        }

        public static IEnumerable<string> SplitString(string source, Int32 windowSize, bool splitNewLines)
        {
            List<string> lines = new List<string>();
            if (source.Contains(Environment.NewLine) || source.Contains("\n"))
            {
                // Splitting on both Environment.NewLine and a bare line feed handles either line
                // ending; empty segments yield no chunks, so blank lines drop out of the result.
                foreach (string sub_source in source.ToString().Split(new String[] { Environment.NewLine, "\n" }, StringSplitOptions.None))
                {
                    lines.AddRange(SplitString(sub_source, windowSize).ToArray());
                }
            }
            else
            {
                lines.AddRange(SplitString(source, windowSize).ToArray());
            }

            return lines;
        }

        public static string ReturnsDefaultWhenNullOrEmpty(this string source, string defaultValue)
        {
            // Whitespace-only strings count as blank and also get the default.
            if (string.IsNullOrEmpty(source) || string.IsNullOrWhiteSpace(source))
            {
                return defaultValue;
            }

            return source;
        }

        public static string ReturnsDefaultWhenNullOrEmpty(this string source, string formattedResponse, string defaultValue)
        {
            if (string.IsNullOrEmpty(source) || string.IsNullOrWhiteSpace(source))
            {
                return defaultValue;
            }

            // The source replaces {0} in formattedResponse, so Tel: {0} with 5 gives Tel: 5.
            return string.Format(formattedResponse, source);
        }
    }
}
