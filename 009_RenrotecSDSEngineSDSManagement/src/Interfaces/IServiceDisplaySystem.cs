/*
 * Sends message text tagged with a table id and an area code, and each overload returns a bool.
 */
namespace Renrotec.SDSEngine.Interfaces
{
    public interface IServiceDisplaySystem
    {
        bool SendMessage(string messageText, string tableId, int areaExternalCode);

        bool SendMessage(string shortDescription, string messageText, string tableId, int areaExternalCode);
    }
}
