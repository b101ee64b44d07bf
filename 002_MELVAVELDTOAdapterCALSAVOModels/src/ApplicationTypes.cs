/*
 * Plain serializable record of an application type: one Guid id and two strings, all marked as
 * data members for DataContractSerializer.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ApplicationTypes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ApplicationTypes
    {
        [DataMember]
        public Guid ApplicationTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
