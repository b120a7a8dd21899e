namespace Quarevia.PaymentTerminal.Droid.Services
{
	using Quarevia.PaymentTerminal.Services;

	/// <summary>
	/// Connection to the Poynt print service.
	/// </summary>
	public class PrintService : PoyntServiceConnection, IPrintService
	{
	}
}
