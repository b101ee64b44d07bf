/*
 * Wraps the iJukebox web service in two roles: catalogue, queue and request calls go to the host
 * URL, and playback calls (login, next song, track status, offline content) go to the player URL.
 * Every public method starts from ValidateAndCreateParameters, which refuses to run when the
 * jukebox is disabled and seeds the API key and JSON format. Each method then adds its own
 * parameters and passes the dictionary, with the host id, to RestRunner.Get. Query methods turn a
 * missing response into null or an empty list, while the request and playback methods check the
 * returned status and throw on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.JukeboxManagement.Messages;
using log4net;

namespace Renrotec.JukeboxManagement
{
    class JukeboxClient : IJukeboxHost, IJukeboxPlayer
    {
        /// <summary>
        /// Shared transport; each public call makes exactly one request through its Get method.
        /// </summary>
        private readonly RestRunner _restClient;
        /// <summary>
        /// Read once at construction; when false, every public method throws before any request is
        /// built.
        /// </summary>
        private readonly bool _jukeboxIsEnabled;
        private readonly string _hostId;
        private readonly string _apiKey;
        /// <summary>
        /// Base for the catalogue, queue, tops, history and request calls; the player URL below
        /// serves Login, NextTrack, SetTrackStatus and OfflineContent.
        /// </summary>
        private readonly Uri _hostUrl;
        private readonly Uri _playerUrl;
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public JukeboxClient(IJukeboxConfiguration config, RestRunner restClient)
        {
            _restClient = restClient;
            _jukeboxIsEnabled = config.IsEnabled;
            _hostId = config.iJukeboxHostId;
            _apiKey = config.iJukeboxApiKey;
            _hostUrl = config.iJukeboxHostUrl;
            _playerUrl = config.iJukeboxPlayerUrl;
        }

        /// <summary>
        /// Returns null, rather than an empty value, when the call or any level of the response is
        /// missing.
        /// </summary>
        public Track GetNowPlaying()
        {
            var dict = ValidateAndCreateParameters();
            var response = _restClient.Get<NowPlayingResponse>(_hostUrl, _hostId, "now_playing", dict);

            return response?.response?.now_playing;
        }

        /// <summary>
        /// limit is sent as a plain count here, unlike the catalogue methods, which send a
        /// start,end range built by LimitString.
        /// </summary>
        public List<Track> GetQueuedTracks(int limit)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("limit", limit.ToString());
            var response = _restClient.Get<RequestQueueResponse>(_hostUrl, _hostId, "request/queue", dict);

            return response?.response?.request_queue ?? new List<Track>();
        }

        /// <summary>
        /// Calls the tops endpoint with type artist and criteria requested; GetTopRequestedTracks
        /// differs only in the type value and the element type of the result.
        /// </summary>
        public List<Artist> GetTopRequestedArtists(int limit)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("type", "artist");
            dict.Add("criteria", "requested");
            dict.Add("limit", limit.ToString());
            var response = _restClient.Get<TopsResponse<Artist>>(_hostUrl, _hostId, "tops", dict);

            return response?.response?.tops ?? new List<Artist>();
        }

        public List<Track> GetTopRequestedTracks(int limit)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("type", "track");
            dict.Add("criteria", "requested");
            dict.Add("limit", limit.ToString());
            var response = _restClient.Get<TopsResponse<Track>>(_hostUrl, _hostId, "tops", dict);

            return response?.response?.tops ?? new List<Track>();
        }

        /// <summary>
        /// Uses the history endpoint with criteria played and a plain count limit.
        /// </summary>
        public List<Track> GetRecentlyPlayedTracks(int limit)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("criteria", "played");
            dict.Add("limit", limit.ToString());
            var response = _restClient.Get<HistoryResponse>(_hostUrl, _hostId, "history", dict);

            return response?.response?.history ?? new List<Track>();
        }

        /// <summary>
        /// Pages the requestable catalogue in artist order; start=20 and limit=10 send limit=20,30.
        /// </summary>
        public List<Artist> GetArtists(int start, int limit)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("list", "artists");
            dict.Add("sort", "artist-asc");
            dict.Add("limit", LimitString(limit, start));
            var response = _restClient.Get<CatalogRequestableArtistsResponse>(_hostUrl, _hostId, "catalog/requestable", dict);

            return response?.response?.request_catalog ?? new List<Artist>();
        }

        public List<Album> GetAlbums(int start, int limit)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("list", "albums");
            dict.Add("sort", "album-asc");
            dict.Add("limit", LimitString(limit, start));
            var response = _restClient.Get<CatalogRequestableAlbumsResponse>(_hostUrl, _hostId, "catalog/requestable", dict);

            return response?.response?.request_catalog ?? new List<Album>();
        }

        /// <summary>
        /// Same paging as GetArtists, sorted by title.
        /// </summary>
        public List<Track> GetTracks(int start, int limit)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("list", "tracks");
            dict.Add("sort", "title-asc");
            dict.Add("limit", LimitString(limit, start));
            var response = _restClient.Get<CatalogRequestableTracksResponse>(_hostUrl, _hostId, "catalog/requestable", dict);

            return response?.response?.request_catalog ?? new List<Track>();
        }

        /// <summary>
        /// Fetches the requestable tracks for one artist in title order; no limit parameter is
        /// sent, so this call sets no paging range.
        /// </summary>
        public List<Track> GetTracksForArtist(int artistId)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("list", "tracks");
            dict.Add("sort", "title-asc");
            dict.Add("artist_id", artistId.ToString());
            var response = _restClient.Get<CatalogRequestableTracksResponse>(_hostUrl, _hostId, "catalog/requestable", dict);

            return response?.response?.request_catalog ?? new List<Track>();
        }

        public List<Track> GetTracksForAlbum(int albumId)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("list", "tracks");
            dict.Add("sort", "title-asc");
            dict.Add("album_id", albumId.ToString());
            var response = _restClient.Get<CatalogRequestableTracksResponse>(_hostUrl, _hostId, "catalog/requestable", dict);

            return response?.response?.request_catalog ?? new List<Track>();
        }

        /// <summary>
        /// Unlike GetTracks, no sort parameter is sent, so result order is left to the service.
        /// </summary>
        public List<Track> SearchTracksByTitle(int start, int limit, string titleSearch)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("list", "tracks");
            dict.Add("limit", LimitString(limit, start));
            dict.Add("search", titleSearch);
            var response = _restClient.Get<CatalogRequestableTracksResponse>(_hostUrl, _hostId, "catalog/requestable", dict);

            return response?.response?.request_catalog ?? new List<Track>();
        }

        /// <summary>
        /// Queues a track against a check number; success means status code 1, and because the
        /// method returns nothing, every other outcome surfaces as a FaultException.
        /// </summary>
        public void RequestTrack(int trackId, int checkNumber)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("check_id", checkNumber.ToString());
            dict.Add("track_id", trackId.ToString());
            var response = _restClient.Get<RequestCreateResponse>(_hostUrl, _hostId, "request/create", dict);

            // A null response or a missing status also lands here, because a null code is not
            // equal to 1.
            if (response?.response?.status?.code != 1)
            {
                var message = response?.response?.status?.message;
                if (message != null)
                {
                    // The service's message text is matched by substring to pick a user-facing
                    // resource message; anything unmatched, including a null message, falls
                    // through to the generic failure below.
                    if (message.Contains("already in the queue"))
                    {
                        throw new FaultException(CommonResource.jukebox_track_already_requested);
                    }
                    if (message.Contains("recently played") || message.Contains("recently skipped"))
                    {
                        throw new FaultException(CommonResource.jukebox_track_played_recently);
                    }
                }

                Log.ErrorFormat("Failed to request track. Status message = {0}", message);
                throw new FaultException(CommonResource.jukebox_unable_to_request_track);
            }
        }

        /// <summary>
        /// Opens a player session on the player URL. Here the status code is tested as a boolean,
        /// and false throws with the service's message. The returned session id is what NextTrack
        /// takes.
        /// </summary>
        public string Login()
        {
            var dict = ValidateAndCreateParameters();
            var response = _restClient.Get<LoginResponse>(_playerUrl, _hostId, "login", dict);
            var status = response.response.Status;
            if (!status.code)
            {
                Log.ErrorFormat("Unable to log in: Code = {0}, Message = {1}", status.code, status.message);
                throw new Exception(status.message);
            }

            return response.response.SessionId;
        }

        public TrackDownloadInfo NextTrack(string sessionId)
        {
            var dict = ValidateAndCreateParameters();
            // A null session id is sent as the literal text null rather than leaving the parameter
            // out.
            dict.Add("session_id", sessionId ?? "null");
            var response = _restClient.Get<NextSongResponse>(_playerUrl, _hostId, "next_song", dict);
            // The response object itself is returned as the TrackDownloadInfo, but only after two
            // checks: status code 1 and a live session flag.
            if (response.Status.code != 1)
            {
                Log.WarnFormat("Response from iJukebox: Code = {0}, Message = {1}", response.Status.code, response.Status.message);
                throw new Exception(response.Status.message);
            }

            if (!response.SessionStatus)
            {
                throw new Exception("iJukebox session has expired");
            }
            return response;
        }

        /// <summary>
        /// Reports playback state for an item from NextTrack, which needs both its TrackId and
        /// QueueId; the status is sent as its enum member name in lower case.
        /// </summary>
        public void SetTrackStatus(TrackDownloadInfo trackDownloadInfo, TrackStatus status)
        {
            var dict = ValidateAndCreateParameters();
            dict.Add("track_id", trackDownloadInfo.TrackId.ToString());
            dict.Add("queue_id", trackDownloadInfo.QueueId.ToString());
            dict.Add("status", status.ToString().ToLowerInvariant());
            var response = _restClient.Get<SongStatusResponse>(_playerUrl, _hostId, "song_status", dict);
            if (response.response.status.code != 1)
            {
                Log.WarnFormat("Response from iJukebox: Code = {0}, Message = {1}", response.response.status.code, response.response.status.message);
                throw new Exception(response.response.status.message);
            }
        }

        /// <summary>
        /// Builds the offline download links together with their last-updated date; a false status
        /// throws with the service's message.
        /// </summary>
        public OfflineContent OfflineContent()
        {
            var dict = ValidateAndCreateParameters();
            var response = _restClient.Get<OfflineContentResponse>(_playerUrl, _hostId, "offline_content", dict);
            if (response.response.status.code)
            {
                var offlineContent = new OfflineContent { LastUpdated = response.response.last_updated_date };
                // A missing zero list yields an empty list, and entries whose offline_content is
                // not a well-formed absolute URI are dropped so the Uri constructor never sees
                // them.
                offlineContent.DownloadUrls = response.response.zero == null
                    ? new List<Uri>()
                    : response.response.zero.Where(z => Uri.IsWellFormedUriString(z.offline_content, UriKind.Absolute))
                    .Select(z => new Uri(z.offline_content)).ToList();
                return offlineContent;
            }
            throw new Exception(response.response.status.message);
        }

        /// <summary>
        /// Guard and seed for every public call. Each call gets a fresh dictionary, so parameters
        /// added by one method never carry into another request. Callers must not add apikey or
        /// format again, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private Dictionary<string, string> ValidateAndCreateParameters()
        {
            if (!_jukeboxIsEnabled)
            {
                Log.ErrorFormat("Jukebox method called when Jukebox is not enabled");
                throw new InvalidOperationException("Jukebox is not enabled.");
            }
            return new Dictionary<string, string>
            {
                {"apikey", _apiKey},
                {"format", "json"}
            };
        }

        /// <summary>
        /// Builds the start,end range that the catalogue endpoints take as limit; the end is start
        /// plus limit, so start=0 and limit=25 give 0,25.
        /// </summary>
        private string LimitString(int limit, int start)
        {
            return $"{start},{start + limit}";
        }
    }
}
