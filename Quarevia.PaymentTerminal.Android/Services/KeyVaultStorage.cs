/*
 * Android secure storage that keeps a reference to the caller's password array.
 */
namespace Quarevia.PaymentTerminal.Droid.Services
{
	using Quarevia.PaymentTerminal.Services;

	public class KeyVaultStorage : ISecureStorage
	{
		private readonly char[] password;

		public KeyVaultStorage(char[] password)
		{
			this.password = password;
		}
	}
}
