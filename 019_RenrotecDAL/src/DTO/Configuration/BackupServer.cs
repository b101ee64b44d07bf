/*
 * Carries a backup server's IP address, port and socket number as three serialized members, with
 * no validation.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class BackupServer
    {
        [DataMember]
        public string IPAddress { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public int Socket { get; set; }
    }
}
