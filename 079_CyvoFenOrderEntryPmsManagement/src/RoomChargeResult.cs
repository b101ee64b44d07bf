namespace CyvoFen.OrderEntry.PmsManagement
{
    /// <summary>
    /// The PMS answer to a room charge posting or void.
    /// </summary>
    public class RoomChargeResult
    {
        public string AccountId { get; set; }

        public decimal Balance { get; set; }

        public string Name { get; set; }

        public string PostingId { get; set; }

        public string RoomNumber { get; set; }

        public int TransactionId { get; set; }
    }
}
