/*
 * Converts downloaded application message records into data-access message objects, one per
 * record, keeping code, locale, long and short text and message type id.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL;

    public static class ApplicationMessageExtension
    {
        /// <summary>Get all items</summary>
        /// <param name="applicationMessages"></param>
        /// <returns>List of ApplicationMessage</returns>
        public static List<Renrotec.DAL.ApplicationMessage> GetAllItems(this List<ApplicationMessages> applicationMessages)
        {
            // Copies fields directly; messages are not grouped or filtered by locale here, so
            // several locale versions of a code all appear in the result.
            return applicationMessages.Select(am => new Renrotec.DAL.ApplicationMessage()
            {
                ApplicationMessageId = am.ApplicationMessageId,
                Code = am.Code,
                Description = am.Description,
                Locale = am.Locale,
                Message = am.Message,
                MessageType_MessageTypeId = am.MessageType_MessageTypeId,
                ShortMessage = am.ShortMessage,
            }).ToList();
        }


    }
}
