/*
 * Builds the shared static dependency container from the given setup, then shows a titled
 * navigation page holding one empty button.
 */
namespace Quarevia.PaymentTerminal
{
	using Autofac;
	using Xamarin.Forms;

	public class App : Application
	{
		public App(AppSetup appSetup)
		{
			Container = appSetup.CreateContainer();
			this.MainPage = new NavigationPage(new ContentPage { Title = "Payment Terminal", Content = new Button() });
		}

		public static IContainer Container { get; private set; }
	}
}
