namespace Quarevia.PaymentTerminal.Services
{
	/// <summary>
	/// Declares the second screen service interface; it defines no members to implement.
	/// </summary>
	public interface ISecondScreenService
	{
	}
}
