/*
 * Converts downloaded link rows between application configurations and application messages into
 * data-access objects, one per row. Each row carries its own id plus the two ids it joins.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL;

    public static class ApplicationConfigurationApplicationMessageExtension
    {
        /// <summary>Get all items</summary>
        /// <param name="applicationConfigurationApplicationMessages"></param>
        /// <returns>List of ApplicationConfigurationApplicationMessage</returns>
        public static List<Renrotec.DAL.ApplicationConfigurationApplicationMessage> GetAllItems(this List<ApplicationConfigurationApplicationMessages> applicationConfigurationApplicationMessages)
        {
            // Copies the three ids unchanged; the rows are not checked against existing
            // configurations or messages, and duplicates are kept.
            return applicationConfigurationApplicationMessages.Select(acam => new Renrotec.DAL.ApplicationConfigurationApplicationMessage()
            {
                ApplicationConfigurationApplicationMessageId = acam.ApplicationConfigurationApplicationMessageId,
                ApplicationConfigurationId = acam.ApplicationConfigurationId,
                ApplicationMessageId = acam.ApplicationMessageId,
            }).ToList();
        }


    }
}
