/*
 * Reads order types from DataContext on behalf of GenericDal: the full list, a lookup by Guid key,
 * or a lookup by exact name. Each lookup returns null when no row matches.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    public class OrderTypeDal : GenericDal<OrderType>
    {

        protected override Func<OrderType, System.Guid> PrimaryKeyField
        {
            get { return t => t.OrderTypeId; }
        }

        public override List<OrderType> SelectRecordAll()
        {
            return DataContext.OrderTypes.Select(pc => pc).ToList();
        }

        public override OrderType SelectRecordById(Guid id)
        {
            return DataContext.OrderTypes.Where(pc => pc.OrderTypeId == id).FirstOrDefault();
        }

        public OrderType SelectRecordByName(string name)
        {
            // Matches Name by equality. If several rows share a name, which one comes back is
            // unspecified because no order is applied.
            return DataContext.OrderTypes.Where(pc => pc.Name == name).FirstOrDefault();
        }
    }
}
