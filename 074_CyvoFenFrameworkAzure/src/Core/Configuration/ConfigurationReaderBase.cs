using System;
using System.Configuration;

namespace CyvoFen.Framework.Core.Configuration
{
    /// <summary>
    /// Reads one named section of the application configuration. A section that is missing, of
    /// another type or unreadable is reported as TException.
    /// </summary>
    public abstract class ConfigurationReaderBase<TException> where TException : Exception
    {
        private readonly string _sectionName;

        protected ConfigurationReaderBase(string sectionName)
        {
            _sectionName = sectionName;
        }

        public T Read<T>() where T : ConfigurationSection
        {
            T section;
            try
            {
                section = ConfigurationManager.GetSection(_sectionName) as T;
            }
            catch (Exception ex)
            {
                throw CreateException(ex);
            }

            if (section == null)
            {
                throw CreateException(null);
            }

            return section;
        }

        private TException CreateException(Exception innerException)
        {
            var message = $"Configuration section '{_sectionName}' is missing or could not be read.";

            // Exceptions that carry their own message take only the cause.
            var innerOnly = typeof(TException).GetConstructor(new[] { typeof(Exception) });
            if (innerOnly != null)
            {
                return (TException)innerOnly.Invoke(new object[] { innerException });
            }

            return (TException)Activator.CreateInstance(typeof(TException), message, innerException);
        }
    }
}
