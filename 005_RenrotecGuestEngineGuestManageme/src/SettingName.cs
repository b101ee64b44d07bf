/*
 * Three setting names kept as string constants, each equal to its own identifier.
 */
namespace Renrotec.GuestEngine.GuestManagement
{
    public static class SettingName
    {
        public const string TableManagementEngine = "TableManagementEngine";
        public const string ServerMachineAddress = "ServerMachineAddress";
        public const string ServerIpAddress = "ServerIpAddress";
    }
}
