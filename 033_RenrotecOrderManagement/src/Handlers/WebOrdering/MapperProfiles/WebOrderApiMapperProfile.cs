/*
 * Registers AutoMapper maps between the backend DTOs and the web ordering types, most of them in
 * both directions. The DTOs cover checks, order items, components, serving options, adjustments,
 * payments, cards, customers, loyalty, site data and transaction responses. Members with matching
 * names map by convention. The ForMember calls rename fields, derive totals and memo lists, or
 * skip members. A member renamed on either side falls back to convention unless its map here is
 * updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Sites;
using Renrotec.OrderManagement.Data.WebOrdering;
using Site = Renrotec.DAL.DTO.Sites.Site;
using SiteHour = Renrotec.DAL.DTO.Sites.SiteHour;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.MapperProfiles
{
    /// <summary>
    /// Maps the backend's checks, items, payments, adjustments, customers and site to the web
    /// ordering API's types and back; members of the same name are copied, the rest are set
    /// below.
    /// </summary>
    public class WebOrderApiMapperProfile : Profile
    {
        protected override void Configure()
        {
            // TipTotal sums the tips of non-voided payments only. Balance is Total minus each
            // non-voided payment's Tender less ChangeDue: Total 30 with payments of 20 (change 0)
            // and 15 (change 5) gives 30 − (20 + 10) = 0. A null payment list counts as 0 in both.
            // Memo becomes a one-element list, or an empty one when null or empty, and Gratuities
            // is left unmapped.
            CreateMap<Check, WebOrderingCheck>()
                .ForMember(d => d.Adjustments, o => o.MapFrom(s => s.CheckAdjustments))
                .ForMember(d => d.Payments, o => o.MapFrom(s => s.AppliedPayments))
                .ForMember(d => d.GuestCount, o => o.MapFrom(s => s.NumberInParty))
                .ForMember(d => d.TaxExempt, o => o.MapFrom(s => s.TaxForgiven))
                .ForMember(d => d.TipTotal, o => o.MapFrom(s => s.AppliedPayments == null ? 0m : s.AppliedPayments.Where(p => !p.Voided).Sum(p => p.TipAmount)))
                .ForMember(d => d.Balance, o => o.MapFrom(s => s.Total - (s.AppliedPayments == null ? 0m : s.AppliedPayments.Where(p => !p.Voided).Sum(p => p.Tender - p.ChangeDue))))
                .ForMember(d => d.Memos, o => o.MapFrom(s => string.IsNullOrEmpty(s.Memo) ? new List<string>() : new List<string> { s.Memo }))
                .ForMember(d => d.Gratuities, o => o.Ignore());
            // Memos are joined with Environment.NewLine into one string, so a round trip turns two
            // memos into a single memo holding both. A null GuestCount becomes 0.
            CreateMap<WebOrderingCheck, Check>()
                .ForMember(d => d.CheckAdjustments, o => o.MapFrom(s => s.Adjustments))
                .ForMember(d => d.AppliedPayments, o => o.MapFrom(s => s.Payments))
                .ForMember(d => d.NumberInParty, o => o.MapFrom(s => s.GuestCount.GetValueOrDefault()))
                .ForMember(d => d.Memo, o => o.MapFrom(s => s.Memos == null ? null : string.Join(Environment.NewLine, s.Memos)));

            CreateMap<OrderItem, WebOrderingOrderItem>()
                .ForMember(d => d.Adjustments, o => o.MapFrom(s => s.OrderItemAdjustments));
            CreateMap<WebOrderingOrderItem, OrderItem>()
                .ForMember(d => d.OrderItemAdjustments, o => o.MapFrom(s => s.Adjustments));
            CreateMap<OrderItemComponent, WebOrderingComponent>().ReverseMap();
            CreateMap<OrderItemServingOption, WebOrderingServingOption>().ReverseMap();

            // Adjustment memos use the same one-element list rule as check memos.
            CreateMap<OrderAdjustment, WebOrderingAdjustment>()
                .ForMember(d => d.AppliedAmount, o => o.MapFrom(s => s.AppliedAdjustmentAmount))
                .ForMember(d => d.AdjustmentReasonName, o => o.MapFrom(s => s.AdjustmentReasonDescription))
                .ForMember(d => d.Memos, o => o.MapFrom(s => string.IsNullOrEmpty(s.Memo) ? new List<string>() : new List<string> { s.Memo }));
            // A missing AdjustmentId gets a new Guid on every mapping, so mapping the same web
            // adjustment twice gives two different ids.
            CreateMap<WebOrderingAdjustment, OrderAdjustment>()
                .ForMember(d => d.AdjustmentId, o => o.MapFrom(s => s.AdjustmentId ?? Guid.NewGuid()))
                .ForMember(d => d.AppliedAdjustmentAmount, o => o.MapFrom(s => s.AppliedAmount))
                .ForMember(d => d.AdjustmentReasonDescription, o => o.MapFrom(s => s.AdjustmentReasonName))
                .ForMember(d => d.Memo, o => o.MapFrom(s => s.Memos == null ? null : string.Join(Environment.NewLine, s.Memos)));

            // Amount is the net tender, Tender − ChangeDue; for example, 50 tendered with 12.50
            // change gives 37.50.
            CreateMap<Payment, WebOrderingPayment>()
                .ForMember(d => d.Amount, o => o.MapFrom(s => s.Tender - s.ChangeDue))
                .ForMember(d => d.Tip, o => o.MapFrom(s => s.TipAmount))
                .ForMember(d => d.PaymentNumber, o => o.MapFrom(s => s.SequenceNumber))
                .ForMember(d => d.CardNumber, o => o.MapFrom(s => s.CardNumberDisplay))
                .ForMember(d => d.PaymentCard, o => o.MapFrom(s => s.CardDetails));
            // Amount goes into Tender as it stands, and a missing PaymentId gets a new Guid on
            // each mapping. CardNumberDisplay is ignored, so the displayed card number never comes
            // from the web side.
            CreateMap<WebOrderingPayment, Payment>()
                .ForMember(d => d.PaymentId, o => o.MapFrom(s => s.PaymentId ?? Guid.NewGuid()))
                .ForMember(d => d.Tender, o => o.MapFrom(s => s.Amount))
                .ForMember(d => d.TipAmount, o => o.MapFrom(s => s.Tip))
                .ForMember(d => d.SequenceNumber, o => o.MapFrom(s => s.PaymentNumber))
                .ForMember(d => d.CardDetails, o => o.MapFrom(s => s.PaymentCard))
                .ForMember(d => d.CardNumberDisplay, o => o.Ignore());
            CreateMap<PaymentCard, WebOrderingPaymentCard>().ReverseMap();

            CreateMap<Customer, WebOrderingCustomer>().ReverseMap();
            CreateMap<LoyaltyAccount, WebOrderingLoyaltyAccount>().ReverseMap();
            CreateMap<ProgramEnrollment, WebOrderingProgramEnrollment>().ReverseMap();

            // Site data and hours map one way only; there is no map back to the backend types.
            CreateMap<Site, WebOrderingSiteInfo>();
            CreateMap<SiteHour, WebOrderingSiteHour>();

            // Uses the same memo rule as checks. Succeeded is not set by the map.
            CreateMap<Check, WebOrderingAddCheckMemoResponse>()
                .ForMember(d => d.Memos, o => o.MapFrom(s => string.IsNullOrEmpty(s.Memo) ? new List<string>() : new List<string> { s.Memo }))
                .ForMember(d => d.Succeeded, o => o.Ignore());

            // One-way maps that rely entirely on same-name members.
            CreateMap<LoyaltyTransactionResponse, LoyaltyTransaction>();
            CreateMap<CouponTransactionResponse, CouponTransaction>();
        }
    }
}
