/*
 * Contract for a player: log in, fetch a session's next track, report track status, and supply
 * offline content.
 */
namespace Renrotec.JukeboxManagement
{
    public interface IJukeboxPlayer
    {
        string Login();

        TrackDownloadInfo NextTrack(string sessionId);

        void SetTrackStatus(TrackDownloadInfo trackDownloadInfo, TrackStatus status);

        OfflineContent OfflineContent();
    }
}
