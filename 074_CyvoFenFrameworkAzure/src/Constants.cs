/*
 * Property names that a brokered message uses for a sub-message's own number and for the total
 * count of sub-messages.
 */
namespace CyvoFen.Framework.Azure
{
    public static class Constants
    {
        public static class ServiceBus
        {
            public static class BrokeredMessage
            {
                public const string SubMessageTotal = "SubMessageTotal";
                public const string SubMessageNumber = "SubMessageNumber";
            }
        }
    }
}
