/*
 * A single string constant naming the Table setting category.
 */
namespace Renrotec.GuestEngine.GuestManagement
{
    public static class SettingCategory
    {
        public const string Table = "Table";
    }
}
