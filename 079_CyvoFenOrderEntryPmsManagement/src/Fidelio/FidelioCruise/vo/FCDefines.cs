namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.FidelioCruise.vo
{
        /// <summary>
        /// Members carry implicit values from 0 in declaration order, so insert new ones only at
        /// the end.
        /// </summary>
        public enum SearchType { SamePartialName, SameSurname, NameList, SameCabin, SameCabinList, SameBookingNumber, SameGroupNumber, SameRouting, AccountId, RoomNumber, GuestName};
        /// <summary>
        /// Same order as FCUIAccountType, so numeric casts between the two line up, with All as 0.
        /// </summary>
        public enum AccountType { All, Passenger, Resident, CrewMember, Group, Visitor, SystemAccount, Staff, GiftCard };
        /// <summary>
        /// Implicit values start at 0, so Guest is 0 and All is 3.
        /// </summary>
        public enum GuestType { Guest, Crew, Visitor, All};

    /// <summary>
    /// This enum describes the search options for a reservation
    /// </summary>
    public enum ReservationType
    {
        /// <summary>
        /// reservations that have not yet checked in
        /// </summary>
        Reserve = 0,

        /// <summary>
        /// bookings that are already checked in
        /// </summary>
        CheckIn = 1,

        /// <summary>
        /// all the reservation of any type
        /// </summary>
        All = 2,

        /// <summary>
        /// Values are explicit and may be stored or sent as numbers. Never renumber them.
        /// </summary>
        Checkout = 3,

        ReserveFCManagement = 4,

        CheckInFCManagement = 5,

        CheckOutFCManagement = 6,

        /// <summary>
        /// Cancelled bookings
        /// </summary>
        Cancelled = 7,

        /// <summary>
        /// Reservation search for guests that are AQCI wizard CheckIn
        /// </summary>
        AQCIWizardCheckIn = 8,

        /// <summary>
        /// Reservation search for guests that are AQCI wizard register
        /// </summary>
        AQCIWizardRegister = 9,

        ///<summary>
        /// Reserve option excluding no shows
        /// </summary>
        ReserveExcludeNoShow = 10,

        ///<summary>
        /// No show
        /// </summary>
        NoShow = 11

    };

    /// <summary>
    /// Explicit numbers are used. Append new search kinds rather than reuse values.
    /// </summary>
    public enum FCUISearchType
    {
        CardIdNumber = 0,
        CabinNumber = 1,
        GuestName = 2,
        InternalIdNumber = 3,
    };

    /// <summary>
    /// Numbering matches the vo AccountType declaration order, from All = 0 to GiftCard = 8.
    /// </summary>
    public enum FCUIAccountType
    {
        All = 0,              
        Passenger = 1,
        Resident = 2,
        CrewMember = 3,
        Group = 4,
        Visitor = 5,
        SystemAccount = 6,
        Staff = 7,
        GiftCard = 8,
    };
}
