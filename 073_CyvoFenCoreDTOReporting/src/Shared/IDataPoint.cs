/*
 * Base reporting data point with a title, decimal value, scale, key and double quantity.
 */
namespace CyvoFen.Core.DTO.Reporting.Shared
{
	public interface IDataPoint
	{
		string Title { get; set; }
		decimal Value { get; set; }
		int Scale { get; set; }
		string Key { get; set; }
		double Quantity { get; set; }
	}
}
