/*
 * Two presentation modes, each with an alias name sharing its value.
 */
namespace Renrotec.KitchenEngine.Transaction
{
    public enum PresentationMode
    {
        Standard = 0,
        Custom = 1,
        StandardReporting = Standard,
        CustomPresentation = Custom,
    }

}
