using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-CoinDispensers.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class CoinDispensers
    {

        /// <summary>
        ///   Field name: "CoinDispenserId"
        /// </summary>
        [DataMember]
        public Guid CoinDispenserId { get; set; }

        /// <summary>
        ///   Field name: "Name"
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///   Field name: "ComPort"
        /// </summary>
        [DataMember]
        public int ComPort { get; set; }

        /// <summary>
        ///   Field name: "Disabled"
        /// </summary>
        [DataMember]
        public bool Disabled { get; set; }
    }
}
