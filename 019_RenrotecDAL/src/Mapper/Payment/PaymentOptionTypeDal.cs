/*
 * Reads PaymentOptionType rows through the GenericDal base. A type can be found by its key, by its
 * ExternalCode, or by its integer EnumValue. Each single lookup returns the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.ObjectRelationalMapper;

namespace Renrotec.DAL.Mapper.Payment
{
    public class PaymentOptionTypeDal : GenericDal<PaymentOptionType>
    {
        protected override Func<PaymentOptionType, Guid> PrimaryKeyField
        {
            get
            {
                return x => x.PaymentOptionTypeId;
            }
        }

        public override List<PaymentOptionType> SelectRecordAll()
        {
            return DataContext.PaymentOptionTypes.Select(fc => fc)
                .ToList();
        }

        public override PaymentOptionType SelectRecordById(Guid id)
        {
            // Returns null when no type has this id.
            return
                DataContext.PaymentOptionTypes.Where(
                    x =>
                        x.PaymentOptionTypeId == id)
                    .FirstOrDefault();
        }
        public PaymentOptionType SelectRecordByExternalCode(int code)
        {
            // Matches the integer ExternalCode column. Without an OrderBy, a code shared by
            // several rows returns whichever row the database yields first.
            return
                DataContext.PaymentOptionTypes.Where(
                    x =>
                        x.ExternalCode == code)
                    .FirstOrDefault();
        }

        public PaymentOptionType SelectRecordByPaymentType(int type)
        {
            // Matches EnumValue. This is the same column
            // PaymentOptionDal.SelectRecordByPaymentType reaches through the navigation, so both
            // take the same integer.
            return
                DataContext.PaymentOptionTypes.Where(
                    x =>
                        x.EnumValue == type
                        )
                    .FirstOrDefault();
        }

        public override Guid InsertRecord(PaymentOptionType entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
