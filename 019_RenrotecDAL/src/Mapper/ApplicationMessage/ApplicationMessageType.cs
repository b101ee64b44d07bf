/*
 * Message origin: System (0, the default), Custom or CustomerAssistance.
 */
namespace Renrotec.DAL.Mapper.ApplicationMessage
{
    public enum ApplicationMessageType
    {
        System = 0,
        Custom = 1,
        CustomerAssistance = 2
    }
}
