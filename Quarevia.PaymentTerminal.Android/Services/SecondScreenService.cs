namespace Quarevia.PaymentTerminal.Droid.Services
{
	using Quarevia.PaymentTerminal.Services;

	/// <summary>
	/// Connection to the Poynt second screen service.
	/// </summary>
	public class SecondScreenService : PoyntServiceConnection, ISecondScreenService
	{
	}
}
