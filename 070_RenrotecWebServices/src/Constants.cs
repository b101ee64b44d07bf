namespace Renrotec.WebServices
{
    public static class Constants
    {
        /// <summary>
        /// Data contract namespace; changing it breaks wire compatibility with existing clients.
        /// </summary>
        public const string DATACONTRACT_NAMESPACE = "http://schemas.sellevia.com/2014/09/CyvoFen.OrderEntry";

        public static class SignalR
        {
            public const string JoinGroup = "JoinGroup";
            public const string LeaveGroup = "LeaveGroup";

            /// <summary>
            /// Hub and method names must match the client-side strings exactly.
            /// </summary>
            public static class BroadcastHub
            {
                public const string Name = "BroadcastHub";
                public const string PushMessage = "PushMessage";
                public const string GetResponse = "GetResponse";
            }

            public static class EventNotificationHub
            {
                public const string Name = "OrderEntryEventHub";
                public const string Notify = "Notify";
            }
        }
    }
}
