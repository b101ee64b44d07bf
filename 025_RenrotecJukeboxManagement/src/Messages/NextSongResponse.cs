/*
 * Adds an integer status to the download fields inherited from TrackDownloadInfo.
 */
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
	[JsonObject]
	internal sealed class NextSongResponse : TrackDownloadInfo
	{
		[JsonProperty("status")]
		public StatusInt Status { get; set; }
	}
}
