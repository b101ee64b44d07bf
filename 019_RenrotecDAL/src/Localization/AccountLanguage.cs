/*
 * Serializable data contract for an account language. It carries an id, a language name and a
 * culture name, all marked as data members.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    [Serializable]
    [DataContract]
    public class AccountLanguage
    {
        public AccountLanguage()
        {
        }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string LanguageCultureName { get; set; }
    }
}
