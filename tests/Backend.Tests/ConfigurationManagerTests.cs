/*
 * Drives ConfigurationManager against the configuration database that the StartedCache fixture has
 * set up for the whole class. The media-type test saves one record twice, so the second save is an
 * update of the same id, then removes it. Each step is checked through a fresh MediaTypeDal rather
 * than through the manager. The system-file test expects the configuration database to be listed
 * with status 1.
 */
using System;
using System.Linq;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.Mapper.MediaLibrary;
using Xunit;
using MediaType = Renrotec.DAL.DTO.MediaLibrary.MediaType;

namespace Backend.Tests
{
    /// <summary>
    /// 016's ConfigurationManager as 070's ConfigurationService calls it: the media library's
    /// records go to the configuration database, the server's files are listed.
    /// </summary>
    public class ConfigurationManagerTests : IClassFixture<StartedCache>
    {
        [Fact]
        public void MediaType_IsAddedThenUpdatedThenRemoved_InTheConfigurationDatabase()
        {
            var configuration = new ConfigurationManager();
            var mediaType = new MediaType { Name = "Video", Description = "Moving pictures" };

            configuration.SaveMediaType(mediaType);
            mediaType.Name = "Clip";
            // Same object, so same MediaTypeId, set by the first save; the name read back shows an
            // update, not a second insert.
            configuration.SaveMediaType(mediaType);

            using (var dal = new MediaTypeDal())
                Assert.Equal("Clip", dal.SelectRecordById(mediaType.MediaTypeId).Name);

            configuration.RemoveMediaType(mediaType.MediaTypeId);
            using (var dal = new MediaTypeDal())
                Assert.Null(dal.SelectRecordById(mediaType.MediaTypeId));
        }

        [Fact]
        public void SystemFiles_ListTheConfigurationDatabase_AsPresent()
        {
            var database = ConfigurationManager.GetSystemFiles().Single(f => f.Type == FileType.ConfigDatabase);

            Assert.Equal(1, database.Status);
        }
    }
}
