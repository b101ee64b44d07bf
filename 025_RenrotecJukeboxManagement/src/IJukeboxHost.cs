/*
 * Declares the jukebox host operations. The getters return the current track or lists bounded by a
 * limit, some paged by start and limit and some filtered by artist, album or title. A single post
 * call requests a track by id together with a check number.
 */
using System.Collections.Generic;

namespace Renrotec.JukeboxManagement
{
	public interface IJukeboxHost
    {
		#region Getters

		Track GetNowPlaying();

		List<Track> GetQueuedTracks(int limit);

		List<Artist> GetTopRequestedArtists(int limit);
		List<Track> GetTopRequestedTracks(int limit);
		List<Track> GetRecentlyPlayedTracks(int limit);

		List<Artist> GetArtists(int start, int limit);
		List<Album> GetAlbums(int start, int limit);

		List<Track> GetTracks(int start, int limit);
		List<Track> GetTracksForArtist(int artistId);
		List<Track> GetTracksForAlbum(int albumId);
		List<Track> SearchTracksByTitle(int start, int limit, string titleSearch);

		#endregion

		#region Post

		void RequestTrack(int trackId, int checkNumber);

		#endregion
	}
}
