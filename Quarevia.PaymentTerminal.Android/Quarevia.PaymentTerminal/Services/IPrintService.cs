namespace Quarevia.PaymentTerminal.Services
{
	/// <summary>
	/// Declares the print service interface; it defines no members to implement.
	/// </summary>
	public interface IPrintService
	{
	}
}
