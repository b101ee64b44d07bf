namespace Renrotec.SocketManagement.Extensions 
{
    public static class SocketMessageExtensions
    {
        /// <summary>
        /// Strip invalid characters from the given Schema value that would prevent the message 
        /// from being succesfully serialized into the RenrotecEvent xml structure.
        /// </summary>
        public static string StripInvalidCharactersForMessage(this string messageElementValue)
        {
            // Only angle brackets are removed; ampersands and quotes pass through unchanged. A
            // null value throws NullReferenceException.
            return messageElementValue
                .Replace("<", "") //The parser applies special meaning for the '<' and '>' character. We ignore this character.
                .Replace(">", "");
        }

        
    }
}
