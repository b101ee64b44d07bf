/*
 * Prepares the application in a fixed order: the database is validated and updated through Manager
 * before AutoMapper is configured.
 */
using System.Data.Entity;
using TorveTec.Application.ConfigurationChangeManager.Profiles;
using TorveTec.Infrastructure.Storage.Schema;

namespace TorveTec.Application.ConfigurationChangeManager
{
    public static class App
    {
        public static void Initialize()
        {
            Manager.ValidateAndUpdateDatabase();
            AutoMapperConfiguration.Configure();
        }
    }
}
