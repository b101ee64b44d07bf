/*
 * Identifies a user by name, key code and Guid; the payment contracts extend it.
 */
namespace CyvoFen.Core.DTO.Reporting.User
{
	using System;

	public interface IUserInfo
	{
		string UserName { get; set; }

		string UserKeyCode { get; set; }

		Guid UserId { get; set; }
	}
}
