/*
 * Empty marker interface shared by the command and event bases.
 */
namespace Renrotec.DataService.ServiceBus.Data
{
	public interface IMessage {}
}
