using System;

namespace CyvoFen.OrderEntry.PmsManagement
{
    /// <summary>
    /// A guest or passenger account found in the PMS, as returned to order entry.
    /// </summary>
    public class Resident
    {
        public string AccountId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string AltName { get; set; }

        public string RoomNumber { get; set; }

        public string CardNumber { get; set; }

        public bool IsActive { get; set; }

        public decimal Balance { get; set; }

        public DateTime DateOfBirth { get; set; }

        public int DateOfBirthDay { get; set; }

        public int DateOfBirthMonth { get; set; }

        public int DateOfBirthYear { get; set; }

        /// <summary>
        /// Base64 of the gzipped passenger photo, when the cruise web service has one.
        /// </summary>
        public string GuestImage { get; set; }
    }
}
