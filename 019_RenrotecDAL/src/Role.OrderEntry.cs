namespace Renrotec.DAL
{
    public partial class Role
    {
        /// <summary>
        /// Role names the order-entry web services demand (PrincipalPermission).
        /// </summary>
        public static class OrderEntry
        {
            public const string AssignTable = "AssignTable";
        }
    }
}
