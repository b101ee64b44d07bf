/*
 * Reads the configuration section named by AzureConfigurationElementProperty once, in the static
 * constructor, using a private reader built on ConfigurationReaderBase. The result is stored in a
 * static field and returned unchanged by a read-only property, so later edits to the configuration
 * are not picked up.
 */
using System;

using CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts;
using CyvoFen.Framework.Core.Configuration;

namespace CyvoFen.Framework.Azure.Configuration
{
    public static class AzureConfigurationManager
    {
        public const string AzureConfigurationElementProperty = "azure";

        static AzureConfigurationManager()
        {
            AzureConfigurationReader reader = new AzureConfigurationReader(AzureConfigurationElementProperty);
            _configuration = reader.Read<AzureConfigurationSection>();
        }

        private static IAzureConfigurationSection _configuration;

        public static IAzureConfigurationSection Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Closes ConfigurationReaderBase over Exception and passes the section name straight to
        /// the base.
        /// </summary>
        private class AzureConfigurationReader : ConfigurationReaderBase<Exception>
        {
            public AzureConfigurationReader(string sectionName)
                : base(sectionName)
            {
            }
        }
    }
}
