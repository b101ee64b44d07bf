/*
 * Declares two hub operations: ConnectToHub returns a Task to await, while DisconnectFromHub
 * returns nothing; both accept a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using Renrotec.Common;
using CyvoFen.Framework.Core.Logging;
using Renrotec.Common.Exceptions;

namespace Renrotec.WebServices.ConfigurationState
{
    public interface IWOAPISubscriber
    {
        Task ConnectToHub(CancellationToken ct);
        void DisconnectFromHub(CancellationToken ct);
    }
}
