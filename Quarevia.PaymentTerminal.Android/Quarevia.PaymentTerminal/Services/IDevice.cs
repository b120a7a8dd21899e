/*
 * Declares the device service interface; it defines no members to implement.
 */
namespace Quarevia.PaymentTerminal.Services
{
	public interface IDevice
	{
	}
}
