using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Contains the result of ValidateUserHasNoOpenChecksCommand
    /// </summary>
    [Serializable]
    [DataContract]
    public class ValidateUserHasNoOpenChecksResponse
    {
        /// <summary>
        /// Sets defaults
        /// </summary>
        public ValidateUserHasNoOpenChecksResponse()
        {
            // Starts as clear with empty lists; code filling it in is expected to set
            // IsUserChecksAndOrdersClear to false when it adds open checks or pending orders.
            LocationChecks = new List<LocationChecks>();
            Users = new List<Users>();
            IsUserChecksAndOrdersClear = true;
        }
      
        /// <summary>
        /// Is user has open checks and open orders
        /// </summary>
        [DataMember]
        public bool IsUserChecksAndOrdersClear { get; set; }

        /// <summary>
        /// If IsUserChecksAndOrdersClear is false it will holds all the message reason why it has open orders/checks
        /// </summary>
        [DataMember]
        public string ValidationMessage { get; set; }

        /// <summary>
        /// Holds all the location used by the current login employee and contains the list of checkno
        /// </summary>
        [DataMember]
        public List<LocationChecks> LocationChecks { get; set; }

        /// <summary>
        /// Holds all the list of user authorized to clear checks and orders
        /// </summary>
        [DataMember]
        public List<Users> Users { get; set; }
    }

    /// <summary>
    /// Users authorized to validate handled check and orders
    /// </summary>
    [Serializable]
    [DataContract]
    public class Users
    {
        /// <summary>
        /// CS/SM user id
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// Users name
        /// </summary>
        [DataMember]
        public string UserName { get; set; }
    }

    /// <summary>
    /// Contains the List of checks used by the locations
    /// This class is use by ValidateUserHasNoOpenChecksCommand and ValidateUserHasNoOpenChecksResponse
    /// </summary>
    [Serializable]
    [DataContract]
    public class LocationChecks
    {
        /// <summary>
        /// Sets defaults
        /// </summary>
        public LocationChecks()
        {
            // Checks starts empty, so a location with no open check numbers still serializes a
            // list, not null.
            Checks = new List<int>();
        }

        /// <summary>
        /// LocationId
        /// </summary>
        [DataMember]
        public Guid LocationId { get; set; }

        /// <summary>
        /// Location name
        /// </summary>
        [DataMember]
        public string LocationName { get; set; }
        
        /// <summary>
        /// List of checks used by the location holds the check no
        /// </summary>
        [DataMember]
        public List<int> Checks { get; set; }

        /// <summary>
        /// true if there are pending orders from order handls
        /// </summary>
        [DataMember]
        public bool HasPendingOrders { get; set; }
    }
}
