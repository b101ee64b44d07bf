/*
 * Builds printer command strings by putting ESC (0x1B) or GS (0x1D) in front of a run of
 * characters, and wraps text between the on and off forms of a CommandSequence. The
 * single-character overloads create a sequence whose enable and disable bytes are
 * EpsonSequencer.StartChar and EndChar, then pass it to the CommandSequence overloads.
 */
using Renrotec.PrintEngine.HTMLReport.Interfaces.Enums;
using System;
using System.Linq;

namespace Renrotec.PrintEngine.HTMLReport.CommandSequencers
{
    static class EpsonCommandWrapper
    {
        public static string GetEscapeSequence(params char[] commandCharacters)
        {
            return '\x1B'.ToString() + string.Join("", commandCharacters);
        }

        public static string GetGroupSeparatorSequence(params char[] commandCharacters)
        {
            return '\x1D'.ToString() + string.Join("", commandCharacters);
        }

        public static string WrapWithESC(string input, char commandCharacter)
        {
            return WrapWithESC(input, new CommandSequence(new char[] { commandCharacter }, EpsonSequencer.StartChar, EpsonSequencer.EndChar));
        }

        public static string WrapWithESC(string input, CommandSequence commandSequence)
        {

            // With the default StartChar and EndChar, wrapping Hi with 'G' gives ESC 'G' 0x01, Hi,
            // ESC 'G' 0x00; the off form carries no parameter characters.
            return String.Format("{0}{1}{2}", GetEscapeSequence(commandSequence.EnableCommand), input, GetEscapeSequence(commandSequence.DisableCommand));
        }

        public static string WrapWithGS(string input, char commandCharacter)
        {
            return WrapWithGS(input, new CommandSequence(new char[] { commandCharacter }, EpsonSequencer.StartChar, EpsonSequencer.EndChar));
        }

        public static string WrapWithGS(string input, CommandSequence commandSequence)
        {
            return String.Format("{0}{1}{2}", GetGroupSeparatorSequence(commandSequence.EnableCommand), input, GetGroupSeparatorSequence(commandSequence.DisableCommand));
        }
    }
}
