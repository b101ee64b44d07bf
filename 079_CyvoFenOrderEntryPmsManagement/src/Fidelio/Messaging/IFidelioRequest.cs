/*
 * A pending request keyed by RequestNumber that can be given a response, canceled or failed with
 * an exception.
 */
using System;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    public interface IFidelioRequest
    {
        string RequestNumber { get; }
        bool TrySetCanceled();
        bool TrySetException(Exception ex);

        void Handle(IFidelioResponse response);
    }
}
