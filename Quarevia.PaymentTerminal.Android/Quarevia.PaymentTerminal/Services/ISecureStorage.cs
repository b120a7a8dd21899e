namespace Quarevia.PaymentTerminal.Services
{
	/// <summary>
	/// Declares the secure storage interface; it defines no members to implement.
	/// </summary>
	public interface ISecureStorage
	{
	}
}
