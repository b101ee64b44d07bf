namespace TorveTec.Infrastructure.ServiceAgent.MELVAVEL.IntegrationTypes
{
    /// <summary>
    /// Content of a notification payload. Payloads are deployed in descending value, so
    /// MultiSiteMap, which must go first, has the highest. A Menu publish is the site's CALSAVO
    /// database with its menu cache, and LSP is the labor schedule.
    /// </summary>
    public enum PublishNotificationTypes
    {
        Unknown = 0,
        JSON = 1,
        CALSAVO = 2,
        Menu = CALSAVO,
        LaborSchedule = 3,
        LSP = LaborSchedule,
        MediaFile = 4,
        CALSAVOSidesOnly = 5,
        Customer = 6,
        TenderManagement = 7,
        MultiSiteMap = 8
    }

    /// <summary>
    /// Form of a payload file: a CALSAVO database, a JSON cache for the POS server, or a media
    /// archive.
    /// </summary>
    public enum DataTypes
    {
        Unknown = 0,
        Database = 1,
        CALSAVO = Database,
        RENROTECCache = 2,
        JSON = RENROTECCache,
        Media = 3,
        Image = Media
    }
}
