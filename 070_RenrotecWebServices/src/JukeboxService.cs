/*
 * Serves jukebox queries and requests for client devices. Each method validates the device
 * identifier through Validators, then passes its arguments to the injected jukebox host and
 * returns the host's result unchanged. RequestTrack queues a track with check number zero.
 * PurchaseTrack ties the request to a paid check: it validates its arguments, loads the check from
 * the session manager, queues the track under that check's number and then adds the order item to
 * the check. The static logger records only the exceptions that PurchaseTrack catches.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Renrotec.JukeboxManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using Renrotec.SessionManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.WebServices
{
    [SaveOperationContextInSynchronizationContext]
    [PerformanceCounters("Renrotec.WebServices.JukeboxService", "RENROTEC Jukebox web service API")]
    [LogUnhandledExceptions]
    internal sealed class JukeboxService : IJukeboxService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IJukeboxHost _jukeboxHost;
	    private readonly ISessionManager _sessionManager;

	    public JukeboxService(IJukeboxHost jukeboxHost, ISessionManager sessionManager)
        {
            _jukeboxHost = jukeboxHost;
	        _sessionManager = sessionManager;
        }

        public Track GetNowPlaying(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _jukeboxHost.GetNowPlaying();
        }

        public List<Track> GetQueuedTracks(Guid deviceId, int limit)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _jukeboxHost.GetQueuedTracks(limit);
        }

        public List<Artist> GetTopRequestedArtists(Guid deviceId, int limit)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _jukeboxHost.GetTopRequestedArtists(limit);
        }

        public List<Track> GetTopRequestedTracks(Guid deviceId, int limit)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _jukeboxHost.GetTopRequestedTracks(limit);
        }

        public List<Track> GetRecentlyPlayedTracks(Guid deviceId, int limit)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _jukeboxHost.GetRecentlyPlayedTracks(limit);
        }

        public List<Artist> GetArtists(Guid deviceId, int start, int limit)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _jukeboxHost.GetArtists(start, limit);
        }

        public List<Album> GetAlbums(Guid deviceId, int start, int limit)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _jukeboxHost.GetAlbums(start, limit);
        }

        public List<Track> GetTracks(Guid deviceId, int start, int limit)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _jukeboxHost.GetTracks(start, limit);
        }

        public List<Track> GetTracksForArtist(Guid deviceId, int artistId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            
            return _jukeboxHost.GetTracksForArtist(artistId);
        }

        public List<Track> GetTracksForAlbum(Guid deviceId, int albumId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            
            return _jukeboxHost.GetTracksForAlbum(albumId);
        }

        public List<Track> SearchTracksByTitle(Guid deviceId, int start, int limit, string titleSearch)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            
            return _jukeboxHost.SearchTracksByTitle(start, limit, titleSearch);
        }

        public void RequestTrack(Guid deviceId, int trackId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            // A free request passes 0 in the slot where PurchaseTrack passes the paying check's
            // number.
            _jukeboxHost.RequestTrack(trackId, 0);
        }

        public void PurchaseTrack(Guid deviceId, Guid sessionId, Guid checkId, int trackId, OrderItem orderItem)
        {
            // These argument checks run before the device check. An empty Guid, or a track id of
            // 0, is reported as an ArgumentNullException that names the parameter.
            if (sessionId == Guid.Empty)
                throw new ArgumentNullException("sessionId");

            if (checkId == Guid.Empty)
                throw new ArgumentNullException("checkId");

            if (trackId == 0)
                throw new ArgumentNullException("trackId");

            if (orderItem == null)
                throw new ArgumentNullException("orderItem");

            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
			
            try
            {
                // The check is loaded first because its number is needed to queue the track.
                // CheckNumber is nullable, so if it has no value, .Value throws an
                // InvalidOperationException before anything is queued.
                Check check = _sessionManager.GetCheckById(sessionId, checkId);

                _jukeboxHost.RequestTrack(trackId, check.CheckNumber.Value);
                // The item is added only after RequestTrack returns, so a failed request leaves
                // the check unchanged. A failure at this step comes after the track has already
                // been queued.
                _sessionManager.AddItemsToCheck(sessionId, deviceId, checkId, new List<OrderItem>() { orderItem });
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup, the request or the check update are logged and not
                // rethrown, so the caller gets a normal return in every case.
                Log.Error(ex);
            }
        }
    }
}
