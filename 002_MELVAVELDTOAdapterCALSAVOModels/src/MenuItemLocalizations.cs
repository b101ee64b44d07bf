/*
 * Menu item translation record; all five members are [DataMember] auto-properties, and since no
 * Order is given, DataContractSerializer emits them alphabetically rather than in declaration
 * order.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-MenuItemLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemLocalizations
    {
        [DataMember]
        public Guid MenuItemLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
