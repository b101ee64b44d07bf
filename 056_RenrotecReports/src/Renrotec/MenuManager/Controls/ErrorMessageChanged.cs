/*
 * Callback type that takes a message string and returns nothing.
 */
namespace Renrotec.MenuManager.Controls
{
	public delegate void ErrorMessageChanged(string message);
}
