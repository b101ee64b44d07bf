using System;


namespace CyvoFen.Framework.SignalR.Listener.Services.ConfigurationReader.Exceptions
{
    /// <seealso cref="System.Exception" />
    public class SignalRHubConfigurationException : Exception
    {
        /// <summary>
        /// Both constructors share this one message; any underlying cause is carried only through
        /// the inner exception.
        /// </summary>
        private const string ErrorMessage = "Error reading configuration section for SignalR Hub Configuration.";

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalRHubConfigurationException" /> class.
        /// </summary>
        public SignalRHubConfigurationException() : base(ErrorMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalRHubConfigurationException" /> class.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        public SignalRHubConfigurationException(Exception innerException) : base(ErrorMessage, innerException)
        {
        }
    }
}
