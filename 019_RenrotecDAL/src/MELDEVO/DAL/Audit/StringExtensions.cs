using System;
using System.Collections.Specialized;

namespace MELDEVO.DAL.Audit
{
    internal static class StringExtensions
    {
        /// <summary>
        /// Words are joined with single spaces, so "OrderTotal" gives "Order Total"; null input
        /// gives an empty string.
        /// </summary>
        public static string SplitUpperCaseToString(this string source)
        {
            return string.Join(" ", SplitUpperCase(source));
        }

        /// <summary>
        /// Null gives an empty array, while an empty string gives one empty word.
        /// </summary>
        public static string[] SplitUpperCase(this string source)
        {
            if (source == null)
                return new string[] {}; //Return empty array.

            if (source.Length == 0)
                return new[] {""};

            var words = new StringCollection();
            int wordStartIndex = 0;

            char[] letters = source.ToCharArray();

            // Skip the first letter. we don't care what case it is.
            for (int i = 1; i < letters.Length; i++)
                if (char.IsUpper(letters[i]))
                {
                    //Grab everything before the current character.
                    words.Add(new string(letters, wordStartIndex, i - wordStartIndex));
                    // Each capital starts a new word, so runs of capitals split per letter:
                    // "IDCard" gives "I", "D", "Card".
                    wordStartIndex = i;
                }

            //We need to have the last word.
            words.Add(new string(letters, wordStartIndex, letters.Length - wordStartIndex));

            //Copy to a string array.
            var wordArray = new string[words.Count];
            words.CopyTo(wordArray, 0);
            return wordArray;
        }
    }
}
