/*
 * Declares the WCF contract a device uses to browse a jukebox catalog, see what is playing or
 * queued, and request or buy tracks. Every operation is a JSON POST whose wrapped body binds
 * values by parameter name. The device id leads each call, and catalog items are addressed by int
 * ids. List results come back as Track, Artist or Album lists from the jukebox management types.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.JukeboxManagement;

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface IJukeboxService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Track GetNowPlaying(Guid deviceId);

        /// <summary>
        /// The contract sets no range on limit, so how zero or negative values behave is left to
        /// the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Track> GetQueuedTracks(Guid deviceId, int limit);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Artist> GetTopRequestedArtists(Guid deviceId, int limit);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Track> GetTopRequestedTracks(Guid deviceId, int limit);
        
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Track> GetRecentlyPlayedTracks(Guid deviceId, int limit);

        /// <summary>
        /// start and limit select a window of the catalog. The same pair appears on the album,
        /// track and title search operations below.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Artist> GetArtists(Guid deviceId, int start, int limit);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Album> GetAlbums(Guid deviceId, int start, int limit);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Track> GetTracks(Guid deviceId, int start, int limit);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Track> GetTracksForArtist(Guid deviceId, int artistId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Track> GetTracksForAlbum(Guid deviceId, int albumId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        List<Track> SearchTracksByTitle(Guid deviceId, int start, int limit, string titleSearch);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        void RequestTrack(Guid deviceId, int trackId);

        /// <summary>
        /// Unlike RequestTrack, which needs only device and track ids, a purchase also carries a
        /// session id, a check id and an OrderItem.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        void PurchaseTrack(Guid deviceId, Guid sessionId, Guid checkId, int trackId, OrderItem orderItem);
    }
}
