#pragma warning disable 1591

namespace Renrotec.DAL.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;


    [DataContract]
    public class SystemSetting
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Dictionary<string, SubsystemSetting> Subsystems { get; set; }

        [DataMember]
        public Dictionary<string, Setting> Settings { get; set; }

        /// <summary>
        /// Only Subsystems starts as an empty dictionary; Settings stays null. The data contract
        /// serializer does not run this constructor, so after deserialization Subsystems holds
        /// whatever the payload carried.
        /// </summary>
        public SystemSetting()
        {
            this.Subsystems = new Dictionary<string, SubsystemSetting>();
        }
    }

    [DataContract]
    public class SubsystemSetting
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<CategorySetting> Categories { get; set; }

        [DataMember]
        public Dictionary<string, Setting> Settings { get; set; }

        /// <summary>
        /// Categories and Settings start null, here and in CategorySetting, so callers must check
        /// for or create them before adding entries.
        /// </summary>
        public SubsystemSetting()
        { }
    }

    [DataContract]
    public class CategorySetting
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Dictionary<string, Setting> Settings { get; set; }

        public CategorySetting()
        { }
    }

    [DataContract]
    public class Setting
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Raw text of the value, stored as a string whatever Type says.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public SettingValueType Type { get; set; }


        #region casting functions

        public static string GetValueAsString()
        {
            return String.Empty;
        }

        public static int GetValueAsInteger()
        {
            return 0;
        }

        public static float GetValueAsFloat()
        {
            return 0.0f;
        }

        public static bool GetValueAsBoolean()
        {
            return true;
        }

        public static DateTime GetValueAsDateTime()
        {
            return DateTime.Now;
        }

        public static Guid GetValueAsGuid()
        {
            return Guid.Empty;
        }

        #endregion

        public Setting()
        { }
    }

}
#pragma warning restore 1591
