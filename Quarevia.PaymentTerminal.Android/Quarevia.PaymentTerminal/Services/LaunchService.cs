/*
 * Handles each app launch by recording the launch data, then bringing up card readers and beacons
 * in parallel. A semaphore lets only one load run at a time. Card readers are set up only when
 * none is active, while beacons are initialised and opened on every load.
 */
namespace Quarevia.PaymentTerminal.Services
{
	using Quarevia.SDK.CardReader.CardReader;
	using Quarevia.SDK.Twint.Beacon;
	using System.Threading;
	using System.Threading.Tasks;

	public class LaunchService : ILaunchService
	{
		private static readonly CardReaderExtensions.MediaType[] MediaTypes =
		{
			new CardReaderExtensions.MediaType("LegicPrime", null),
			new CardReaderExtensions.MediaType("LegicAdvant", null),
			new CardReaderExtensions.MediaType("MifareDesfire", null),
			new CardReaderExtensions.MediaType("MifareClassic", null),
		};

		private static readonly BeaconConfiguration BeaconConfiguration = new BeaconConfiguration { OperatingParameter = "01" };

		private readonly ICardReaders cardReaders;
		private readonly IBeacons beacons;
		/// <summary>
		/// Allows one load at a time; a second LoadAsync waits until the first has finished both
		/// tasks.
		/// </summary>
		private readonly SemaphoreSlim loading = new SemaphoreSlim(1, 1);

		public LaunchService(ICardReaders cardReaders, IBeacons beacons)
		{
			this.cardReaders = cardReaders;
			this.beacons = beacons;
		}

		/// <summary>
		/// Gets the data of the last launch.
		/// </summary>
		public string Data { get; private set; }

		public async Task LoadAsync(string data)
		{
			// Set before waiting on the semaphore, so Data shows the latest launch even while an
			// earlier load is still running.
			this.Data = data;
			await this.loading.WaitAsync().ConfigureAwait(false);
			try
			{
				// WhenAll waits for both tasks, then surfaces an exception from either one here.
				await Task.WhenAll(this.LoadCardReadersAsync(), this.LoadBeaconsAsync()).ConfigureAwait(false);
			}
			finally
			{
				// Released in finally, so a failed load doesn't block later ones.
				this.loading.Release();
			}
		}

		private async Task LoadCardReadersAsync()
		{
			// Skips init and open when any reader is already active, so a repeated launch leaves
			// running readers alone.
			if (!this.cardReaders.AnyActive)
			{
				await this.cardReaders.InitAsync(MediaTypes, CancellationToken.None).ConfigureAwait(false);
				await this.cardReaders.OpenAsync(CancellationToken.None).ConfigureAwait(false);
			}
		}

		private async Task LoadBeaconsAsync()
		{
			// each load adds the beacons attached since the last one; those already open stay as they are
			await this.beacons.InitAsync(BeaconConfiguration, CancellationToken.None).ConfigureAwait(false);
			await this.beacons.OpenAsync(CancellationToken.None).ConfigureAwait(false);
		}
	}
}
