/*
 * Error codes returned in team responses; Success is the default value.
 */
namespace Renrotec.TeamManagement.Response
{
    public enum ServerTeamsResponseCode
    {
        Success, 
        TeamHasOpenChecks, 
        SessionOwnerNotInTeam,
        TeamNotFound,
        OperationFailed,
        TeamHasNoMembers
    }
}
