/*
 * Reads PaymentOption rows through the GenericDal base and exposes them through IPaymentOptionDal.
 * Options can be listed, fetched by key, or fetched by the EnumValue of their related
 * PaymentOptionType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.ObjectRelationalMapper;

namespace Renrotec.DAL.Mapper.Payment
{
    public class PaymentOptionDal : GenericDal<PaymentOption>, IPaymentOptionDal
    {
        protected override Func<PaymentOption, Guid> PrimaryKeyField
        {
            get
            {
                return x => x.PaymentOptionId;
            }
        }

        public override List<PaymentOption> SelectRecordAll()
        {
            return DataContext.PaymentOptions.Select(fc => fc)
                .ToList();
        }

        public override PaymentOption SelectRecordById(Guid id)
        {
            // Returns null when no option has this id.
            return
                DataContext.PaymentOptions.Where(
                    x =>
                        x.PaymentOptionId == id)
                    .FirstOrDefault();
        }

        public PaymentOption SelectRecordByPaymentType(int type)
        {
            // Filters through the PaymentOptionType navigation and returns the first option whose
            // type has this EnumValue. No ordering is applied, so if several options match, the
            // database decides which one comes back. Returns null when none match.
            return
                DataContext.PaymentOptions.Where(
                    x =>
                        x.PaymentOptionType.EnumValue == type
                        )
                    .FirstOrDefault();
        }

        public override Guid InsertRecord(PaymentOption entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }
    }
}
