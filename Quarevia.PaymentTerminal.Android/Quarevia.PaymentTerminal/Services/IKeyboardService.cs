namespace Quarevia.PaymentTerminal.Services
{
	/// <summary>
	/// Declares the keyboard service interface; it defines no members to implement.
	/// </summary>
	public interface IKeyboardService
	{
	}
}
