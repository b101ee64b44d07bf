/*
 * Uses public fields rather than properties as data members; Type takes a FileType value and
 * Status is a plain int.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class SystemFileInfo
    {
        [DataMember]
        public string FileName;

        [DataMember]
        public string Location;

        [DataMember]
        public FileType Type;

        [DataMember]
        public int Status;
    }
}
