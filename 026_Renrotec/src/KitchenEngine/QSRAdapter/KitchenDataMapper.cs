/*
 * Converts between order types and destination ids by a fixed offset of one: order type value 0
 * becomes destination 1, and destination 1 maps back to value 0.
 */
namespace Renrotec.KitchenEngine.QSRAdapter
{
    using DAL.DTO;


    static public class KitchenDataMapper
    {
        public static int GetDestinationForOrderType(OrderType orderType)
        {
            return (int)orderType + 1;
        }

        public static OrderType GetOrderTypeForDestination(int destinationId)
        {
            return (OrderType)(destinationId - 1);
        }
    }
}
