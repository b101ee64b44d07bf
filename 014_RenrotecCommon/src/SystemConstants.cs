namespace Renrotec.Common
{
    public static class SystemConstants
    {
        /// <summary>
        /// Compile-time constants are copied into callers, so changing one requires rebuilding
        /// dependents.
        /// </summary>
        public const string TIMECLOCKMANAGER_INTERNAL = "internal";

        public const string TIMECLOCKMANAGER_SIMULATOR = "simulator";
    }
}
