/*
 * Groups MediaDataPoint lists for payments and refunds, each with its own settable total; nothing
 * here computes a total from its list.
 */
namespace CyvoFen.Core.DTO.Reporting.Payments
{
	using System.Collections.Generic;

	public interface IMediaSummary
	{

		List<MediaDataPoint> Payments { get; set; }
		
		decimal PaymentsTotal { get; set; }
		
		List<MediaDataPoint> Refunds { get; set; }
		
		decimal RefundsTotal { get; set; }
	}
}
