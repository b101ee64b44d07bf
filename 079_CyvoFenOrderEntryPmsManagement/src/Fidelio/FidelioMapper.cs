/*
 * Wraps AutoMapper's static Mapper. Through Lazy, the PassengerAccount-to-Resident and
 * PostingResponseMessage-to-RoomChargeResult maps are registered once, on the first access to
 * Instance.
 */
using System;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging;
using AutoMapper;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio
{
    internal class FidelioMapper
    {
        /// <summary>
        /// Lazy is thread-safe by default, so the maps are created once even when first accessed
        /// concurrently. Map can only be called on an instance, and getting Instance first ensures
        /// the maps exist.
        /// </summary>
        private static readonly Lazy<FidelioMapper> _instance = new Lazy<FidelioMapper>(() =>
        {
            // Members that aren't listed here map by matching names, following AutoMapper's
            // conventions.
            Mapper.CreateMap<PassengerAccount, Resident>()
                .ForMember(d => d.IsActive, o => o.MapFrom(s => s.Enabled))
                .ForMember(d => d.RoomNumber, o => o.MapFrom(s => s.CabinNumber))
                .ForMember(d => d.CardNumber, o => o.MapFrom(s => s.OnBoardCabinCard));

            Mapper.CreateMap<PostingResponseMessage, RoomChargeResult>()
                .ForMember(d => d.AccountId, o => o.MapFrom(s => s.AccountInfos.Count > 0 ? s.AccountInfos[0].AccountId.ToString() : ""))
                .ForMember(d => d.Balance, o => o.MapFrom(s => s.AccountInfos.Count > 0 ? s.AccountInfos[0].Balance : 0))
                .ForMember(d => d.Name, o => o.MapFrom(s => s.AccountInfos.Count > 0 ? s.AccountInfos[0].Name : ""))
                .ForMember(d => d.PostingId, o => o.MapFrom(s => s.AccountInfos.Count > 0 ? s.AccountInfos[0].PostingId : ""))
                .ForMember(d => d.RoomNumber, o => o.MapFrom(s => s.AccountInfos.Count > 0 ? s.AccountInfos[0].CabinNumber : ""))
                .ForMember(d => d.TransactionId, o => o.MapFrom(s => s.AccountInfos.Count > 0 ? s.AccountInfos[0].PostingTransactionId : 0));

            return new FidelioMapper();
        });

        private FidelioMapper()
        {
        }

        public static FidelioMapper Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Delegates to the static Mapper, so only the pairs registered in the _instance factory
        /// are mapped here.
        /// </summary>
        public TDest Map<TSource, TDest>(TSource source)
        {
            return AutoMapper.Mapper.Map<TSource, TDest>(source);
        }
    }
}
