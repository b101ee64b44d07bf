/*
 * Holds the pieces of a printer control command and builds its on and off forms as character
 * arrays. EnableCommand appends the enable character and then any parameter characters to the
 * command characters. DisableCommand appends only the disable character. Both getters build a new
 * array on every call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.PrintEngine.HTMLReport.CommandSequencers
{
    class CommandSequence
    {
        private char[] _commandCharacters { get; set; }
        private char _enableCharacter { get; set; }
        private char _disableCharacter { get; set; }
        /// <summary>
        /// Stays null unless the four-argument constructor is used, which is why EnableCommand
        /// checks for null before appending.
        /// </summary>
        private char[] _parameterCharacters { get; set; }

        public CommandSequence(char commandCharacter, char enableCharacter, char disableCharacter)
        {
            _commandCharacters = new char[] { commandCharacter };
            _enableCharacter = enableCharacter;
            _disableCharacter = disableCharacter;
        }

        public CommandSequence(char[] commandCharacters, char enableCharacter, char disableCharacter)
        {
            _commandCharacters = commandCharacters;
            _enableCharacter = enableCharacter;
            _disableCharacter = disableCharacter;
        }

        public CommandSequence(char[] commandCharacters, char enableCharacter, char disableCharacter, char[] parameterCharacters)
        {
            _commandCharacters = commandCharacters;
            _enableCharacter = enableCharacter;
            _disableCharacter = disableCharacter;
            _parameterCharacters = parameterCharacters;
        }

        public char[] EnableCommand
        {
            get
            {
                // For command '!', enable 0x10 and disable 0, the on form is '!', 0x10 and the off
                // form is '!', 0.
                var command = _commandCharacters.ToList();
                command.Add(_enableCharacter);
                if (_parameterCharacters != null)
                {
                    command.AddRange(_parameterCharacters);
                }
                return command.ToArray();
            }
        }

        public char[] DisableCommand
        {
            get
            {
                var command = _commandCharacters.ToList();
                command.Add(_disableCharacter);
                return command.ToArray();
            }
        }
    }
}
