/*
 * Contract exposing a business date held as a string, not a DateTime.
 */
namespace Renrotec.Reports.Classes.Labor
{
    public interface IBusinessDate
    {
        string BusinessDate { get; set; }
    }
}
