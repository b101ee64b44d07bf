using System.Collections.Generic;
using System.Configuration;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.Common
{
    /// <summary>
    /// The "SyncConfigSection" section of the application configuration:
    /// &lt;SyncConfigSection&gt;&lt;SyncDBProfiles Frequency="60000"&gt;&lt;add ProfileName=".." LocalConnectionUrl=".."&gt;&lt;SyncTables&gt;&lt;add Name=".."/&gt;...
    /// </summary>
    public class SyncConfigSection : ConfigurationSection
    {
        public const string SectionName = "SyncConfigSection";

        public static SyncConfigSection GetConfig()
        {
            // Returns null when the section is absent or is not a SyncConfigSection.
            return ConfigurationManager.GetSection(SectionName) as SyncConfigSection;
        }

        [ConfigurationProperty("SyncDBProfiles")]
        public SyncDBProfiles SyncDBProfiles
        {
            get { return (SyncDBProfiles)this["SyncDBProfiles"]; }
        }
    }

    [ConfigurationCollection(typeof(SyncDBProfile))]
    public class SyncDBProfiles : ConfigurationElementCollection, IEnumerable<SyncDBProfile>
    {
        /// <summary>
        /// Milliseconds between syncs.
        /// </summary>
        [ConfigurationProperty("Frequency", DefaultValue = 0)]
        public int Frequency
        {
            get { return (int)this["Frequency"]; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new SyncDBProfile();
        }

        /// <summary>
        /// Profiles are keyed by ProfileName, so two profiles with the same name are reported as a
        /// configuration error rather than both kept.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SyncDBProfile)element).ProfileName;
        }

        /// <summary>
        /// Hides the non-generic enumerator so foreach yields typed profiles. The cast to
        /// IEnumerable reaches the base enumerator instead of recursing into this method.
        /// </summary>
        public new IEnumerator<SyncDBProfile> GetEnumerator()
        {
            foreach (SyncDBProfile profile in (System.Collections.IEnumerable)this)
            {
                yield return profile;
            }
        }
    }

    public class SyncDBProfile : ConfigurationElement
    {
        /// <summary>
        /// Required, and the key the collection uses to tell profiles apart.
        /// </summary>
        [ConfigurationProperty("ProfileName", IsRequired = true, IsKey = true)]
        public string ProfileName
        {
            get { return (string)this["ProfileName"]; }
        }

        [ConfigurationProperty("LocalConnectionUrl", IsRequired = true)]
        public string LocalConnectionUrl
        {
            get { return (string)this["LocalConnectionUrl"]; }
        }

        [ConfigurationProperty("SyncTables")]
        public SyncTables SyncTables
        {
            get { return (SyncTables)this["SyncTables"]; }
        }
    }

    [ConfigurationCollection(typeof(SyncTable))]
    public class SyncTables : ConfigurationElementCollection, IEnumerable<SyncTable>
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new SyncTable();
        }

        /// <summary>
        /// Tables within a profile are keyed by Name.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SyncTable)element).Name;
        }

        /// <summary>
        /// Same typed-enumeration pattern as SyncDBProfiles.
        /// </summary>
        public new IEnumerator<SyncTable> GetEnumerator()
        {
            foreach (SyncTable table in (System.Collections.IEnumerable)this)
            {
                yield return table;
            }
        }
    }

    public class SyncTable : ConfigurationElement
    {
        [ConfigurationProperty("Name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)this["Name"]; }
        }
    }
}
