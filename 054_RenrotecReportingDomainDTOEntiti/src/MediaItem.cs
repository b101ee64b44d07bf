/*
 * Stores one media item's raw bytes, thumbnail bytes, filename, keywords and media type.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MediaItem
    {
		public System.Guid MediaItemId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public System.Guid MediaTypeId { get; set; }
		public string Keywords { get; set; }
		public byte[] Thumbnail { get; set; }
		public byte[] MediaData { get; set; }
		public System.Guid AccountId { get; set; }
		public string Filename { get; set; }
		/// <summary>
		/// Size is a long and ThumbnailSize an int; callers set both, and nothing derives them from
		/// the byte arrays.
		/// </summary>
		public long Size { get; set; }
		public int ThumbnailSize { get; set; }

        public virtual MediaType MediaType { get; set; }
    }
}
