
namespace Quarevia.SDK.CardReader.Legic2000.MifareClassic.Factories
{
	public class MifareClassicCommandFactory : IMifareClassicCommandFactory
	{
		/// <summary>
		/// Each call returns a new command whose CommunicateCommand is still null; the caller must
		/// set it before use.
		/// </summary>
		public IMifareClassicCommand Create()
		{
			return new MifareClassicCommand();
		}
	}
}
