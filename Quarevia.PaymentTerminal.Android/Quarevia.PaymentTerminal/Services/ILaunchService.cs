namespace Quarevia.PaymentTerminal.Services
{
	using System.Threading.Tasks;

	/// <summary>
	/// The main activity calls this on every resume, passing its launch data.
	/// </summary>
	public interface ILaunchService
	{
		/// <summary>
		/// Loads the launch: takes the data the app was launched with and initialises and opens the card readers and beacons.
		/// </summary>
		Task LoadAsync(string data);
	}
}
