// Stand-in for the MELVAVEL cloud back office: the kinds of data it publishes to the site servers.
namespace MELVAVEL.Common.Infrastructure.Deployment
{
    public enum PublishNotificationTypes
    {
        MenuData = 1,
        UserData = 2,
        SiteData = 3,
        DeviceData = 4
    }
}
