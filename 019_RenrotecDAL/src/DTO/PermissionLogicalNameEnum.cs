namespace Renrotec.DAL.DTO
{
    /// <summary>
    /// Permission codes under their logical names, for comparing with Permission.PermissionCode.
    /// </summary>
    public static class PermissionLogicalNameEnum
    {
        // The user works the POS through the cashout feature without clocking in.
        public const int usecashoutfeature = (int)Permissions.CashoutButton;

        // The user may clock out of the job without being cashed out.
        public const int totalcashoutfeature = (int)Permissions.ClockOutWithoutCashout;
    }
}
