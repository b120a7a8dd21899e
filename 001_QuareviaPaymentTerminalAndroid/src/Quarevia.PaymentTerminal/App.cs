namespace Quarevia.PaymentTerminal
{
	using Autofac;
	using Xamarin.Forms;

	public class App : Application
	{
		public App(AppSetup appSetup)
		{
			Container = appSetup.CreateContainer();
		}

		public static IContainer Container { get; private set; }
	}
}
