// Stand-in for the MELVAVEL cloud back office: the messages its data-integration plug-ins log and throw.
namespace MELVAVEL.Common
{
    public static class IntegrationErrorMessages
    {
        public const string SDFERROR_CALSAVO_NOT_GENERATED = "The CALSAVO file was not generated.";

        /// <summary>{0}: the users (names joined with "; ") whose site assignment has no key code.</summary>
        public const string JSONERROR_USER_MISSING_KEYCODE = "Users without a key code for their site: {0}";
    }
}
