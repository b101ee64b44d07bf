using System;

namespace Renrotec.DAL.DTO
{
	/// <summary>
	/// Identifiers of available permissions.
	/// </summary>
  public static class PermissionNames
  {
    /// <summary>
    /// No permission is attained.
    /// </summary>
    /// <remarks>Development period defined constant.</remarks>
    public const String Any = "";

    /// <summary>
    /// Possession of this permission type indicates a user has rights to open and close their own drawer and any drawer to which they are assigned.
    /// </summary>
    /// <remarks>Development period defined constant.</remarks>
    public const String AllowUserOpenClose = "AllowUserOpenClose";
  }
}
