/*
 * Android device service; the interface has no members to implement.
 */
namespace Quarevia.PaymentTerminal.Droid.Services
{
	using Quarevia.PaymentTerminal.Services;

	public class Device : IDevice
	{
	}
}
