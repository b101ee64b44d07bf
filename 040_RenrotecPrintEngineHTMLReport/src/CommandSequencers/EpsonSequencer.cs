/*
 * Implements the printer command contract by producing ESC- and GS-prefixed control strings
 * through EpsonCommandWrapper. The style methods return their input wrapped between a command's on
 * and off forms, so a style covers only that text. The Start and Set members return a bare command
 * that stays in effect for whatever follows. Layout helpers build lines of a fixed character
 * width, and RemoveFormatting strips ESC sequences back out to plain text. PageCharacterWidth is
 * the only per-instance state; StartChar and EndChar are static and shared with the wrapper.
 */
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrotec.PrintEngine.HTMLReport.CommandSequencers
{
    public class EpsonSequencer : IPrinterCommandSequence
    {
        private const char _standardSeparatorCharacter = '-';
        /// <summary>
        /// Line width in characters, used by IndentLeft; the layout methods that take an explicit
        /// width ignore it.
        /// </summary>
        private int _pageCharacterWidth = 33;
        /// <summary>
        /// These shared enable and disable bytes are used as on and off values by the wrapper's
        /// char overloads and as the colour bytes after ESC 'r', so changing one changes every such
        /// command.
        /// </summary>
        public static char StartChar = (char)0x1;
        public static char EndChar = (char)0;

        public int PageCharacterWidth
        {
            get { return _pageCharacterWidth; }
            set { _pageCharacterWidth = value; }
        }

        public char StandardSeparatorCharacter
        {
            get { return _standardSeparatorCharacter; }
        }

        public string StartRedColorTextLine
        {
            // Both colour lines send ESC 'r' and differ only in the trailing byte: StartChar
            // (0x01) here and EndChar (0x00) for the default colour.
            get { return EpsonCommandWrapper.GetEscapeSequence('r').ToString() + EpsonSequencer.StartChar; }
        }

        public string StartDefaultColorTextLine
        {
            get { return EpsonCommandWrapper.GetEscapeSequence('r').ToString() + EpsonSequencer.EndChar; }
        }

        public string NewLine
        {
            get { return Environment.NewLine; }
        }

        private string LineFeed
        {
            get { return "\n"; }
        }

        public string SetLineHeight(int size)
        {
            // Sizes of 0 or above 255 fall back to the bare ESC '2' command; any other size goes
            // as the single character after ESC '3', so 30 yields ESC, '3', (char)30.
            if (size == 0 || size > 255)
            {
                return EpsonCommandWrapper.GetEscapeSequence('2');
            }
            return EpsonCommandWrapper.GetEscapeSequence('3', (char)size);
        }

        public string CutReceipt
        {
            get
            {
                return EpsonCommandWrapper.GetGroupSeparatorSequence('V', 'A', (char)5);
            }
        }

        public string Embolden(string input)
        {
            // Yields ESC 'G' 0x01, then the text, then ESC 'G' 0x00; Italicize and Underline
            // follow the same pattern with '4' and '-'.
            return EpsonCommandWrapper.WrapWithESC(input, 'G');
        }

        public string Italicize(string input)
        {
            return EpsonCommandWrapper.WrapWithESC(input, '4');
        }

        public string Underline(string input)
        {
            return EpsonCommandWrapper.WrapWithESC(input, '-');
        }

        public string StartFontSize(FontSize fontSize)
        {
            // The enum's numeric value is the parameter byte, and no reset follows, so the size
            // stays in force until another ESC '!' is sent.
            char setting = (char)fontSize;
            return EpsonCommandWrapper.GetEscapeSequence('!', setting);
        }

        public string FontSize(string input, FontSize fontSize)
        {
            char endCharacter = (char)0;
            char startCharacter = (char)fontSize;
            // Resets to ESC '!' 0 after the text rather than restoring any earlier size: Large
            // gives ESC '!' 0x10, then the text, then ESC '!' 0x00.
            return EpsonCommandWrapper.WrapWithESC(input, new CommandSequence('!', startCharacter, endCharacter));
        }

        public string InvertText(string input)
        {
            return EpsonCommandWrapper.WrapWithGS(input, 'B');
        }

        public string SetTextAlignment(Align alignment)
        {
            char setting = (char)alignment;
            return EpsonCommandWrapper.GetEscapeSequence('a', setting);
        }

        public string SeparatorLine(int width, char character)
        {
            return new string(character, width);
        }

        public string CourseSeparator(int width, char character, string courseName, bool hasCourse)
        {
            StringBuilder sb = new StringBuilder();
            // With a course, the name gets one space on each side; without one, it is upper-cased
            // between '# ' and ' #', so x becomes '# X #'.
            courseName = hasCourse ? string.Format(" {0} ", courseName) :  string.Format("# {0} #",courseName.ToUpper());
            // An odd-length label removes one more fill character. Example: width 33, " Mains "
            // (7) leaves 25 dashes, 12 before and 13 after, totalling 32; a label longer than
            // width gets no fill characters.
            int lineLength = Math.Max(0, width - (courseName.Length + (courseName.Length % 2)));
            string _line = new string(character, lineLength);
            sb.Append(_line.Insert(lineLength / 2, courseName));

            char endCharacter = (char)0;
            char startCharacter = (char)Interfaces.Enums.FontSize.Large;
            // The whole separator line prints at Large size and is then reset to the default size.
            return EpsonCommandWrapper.WrapWithESC(sb.ToString(), new CommandSequence('!', startCharacter, endCharacter));
        }

        public string BoxText(int width, char separator, Align textAlignment, params string[] inputLines)
        {
            StringBuilder sb = new StringBuilder();

            // The top and bottom rules are plain runs of the separator across the full width at
            // default size; only the side borders and the text use Large.
            sb.AppendLine(FontSize(SeparatorLine(width, separator), Interfaces.Enums.FontSize.Default));

            string _separator = FontSize(char.ToString(separator), Interfaces.Enums.FontSize.Large);
            // Each row reserves four characters: a border and a space on each side. So width 33
            // leaves 29 text characters per row.
            int _textWidth = width - 4;
            foreach (var _input in inputLines)
            {
                // Null or empty entries add no rows at all.
                if (!string.IsNullOrEmpty(_input))
                {
                    // Embedded line breaks start new rows, and each piece is then chunked to the
                    // text width. An empty piece yields no chunks, so blank lines inside an input
                    // are dropped.
                    var lines = _input.Split(new string[] { this.NewLine, this.LineFeed }, StringSplitOptions.None);
                    List<string> inputStrings = new List<string>();
                    foreach (var _line in lines)
                    {
                        inputStrings.AddRange(DataFormatter.Utility.SplitString(_line, _textWidth));
                    }

                    foreach (var _string in inputStrings)
                    {
                        // A chunk that exactly fills the text width keeps this unpadded form, in
                        // which the text is not wrapped in the Large size command.
                        var line = string.Format("{0} {1} {0}", _separator, _string);
                        int padding = _textWidth - _string.Length;
                        var boldString = FontSize(_string, Interfaces.Enums.FontSize.Large);
                        if (padding > 0)
                        {
                            string formatString = "{0} {1}{2}{3} {0}";
                            // Center and any other unlisted value split the padding with the odd
                            // space on the right, so 27 spaces of padding become 13 before and 14
                            // after.
                            int centerPadding = padding / 2;
                            switch (textAlignment)
                            {
                                case Align.Left:
                                    {
                                        line = string.Format(formatString, _separator, boldString, new string(' ', padding), "");
                                    }
                                    break;
                                case Align.Right:
                                    line = string.Format(formatString, _separator, new string(' ', padding), "", boldString);
                                    break;
                                default:
                                    line = string.Format(formatString, _separator, new string(' ', centerPadding), boldString, new string(' ', padding - centerPadding));
                                    break;
                            }
                        }
                        sb.Append(line + this.NewLine);
                    }
                }
            }

            sb.AppendLine(FontSize(SeparatorLine(width, separator), Interfaces.Enums.FontSize.Default));

            return sb.ToString();
        }

        public string IndentLeft(int indentation, string input)
        {
            int splitSize = this.PageCharacterWidth - indentation;
            // After splitting on line breaks, pieces are at most PageCharacterWidth minus
            // indentation characters long; with width 33 and indentation 4, a 40-character line
            // becomes pieces of 29 and 11.
            List<string> inputStrings = DataFormatter.Utility.SplitString(input, splitSize, true).ToList();

            // Return original string if the collection is empty or its greatest string exceeds (character width - indentation)
            if (inputStrings.Count == 0 || inputStrings.Max().Length + indentation > this.PageCharacterWidth)
            {
                return input;
            }

            StringBuilder sb = new StringBuilder();
            foreach (var inputString in inputStrings)
            {
                if (inputString.EndsWith(this.NewLine))
                {
                    sb.Append(new string(' ', indentation) + inputString);
                }
                else
                {
                    // Each indented piece gets its own line ending, so the result ends with a line
                    // break even when the input did not.
                    sb.AppendLine(new string(' ', indentation) + inputString);
                }
            }
            return sb.ToString();
        }

        public string RemoveFormatting(string input)
        {
            // Removes an ESC together with an optional command character from the set used here,
            // an optional 0x00 or 0x01 byte and an optional '0', then removes every remaining 0x10
            // character.
            var regEx = new Regex("\\x1b[\\!\\-arBG234]?[\\x00\\x01]?0?");
            return regEx.Replace(input, "").Replace("\x10", "");
        }
    }
}
