/*
 * Async contract for a property management system. It looks up residents by card number or room,
 * and posts or voids a room charge for a check and payment with options. Each call passes the name
 * of the device making it, and the adapter is disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Payments;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto;

namespace CyvoFen.OrderEntry.PmsManagement
{
    public interface IPmsAdapter : IDisposable
    {
        Task<Resident> InquireByCardNumberAsync(string deviceName, string cardNumber);
        Task<IEnumerable<Resident>> InquireByRoomAsync(string deviceName, string roomNumber);
        Task<RoomChargeResult> PostRoomChargeAsync(string deviceName, Check check, Payment payment,PaymentOption options);
        Task<RoomChargeResult> VoidRoomChargeAsync(string deviceName, Check check, Payment payment, PaymentOption options);
    }
}
