/*
 * Registers the Android services on top of the shared app setup, each as a single shared instance.
 * It also sets the process-wide TLS protocol once, before the first instance is created.
 */
namespace Quarevia.PaymentTerminal.Droid
{
	using Autofac;
	using Quarevia.SDK.CardReader.CardReader;
	using Quarevia.SDK.CardReader.Contracts.Access.Factories;
	using Quarevia.SDK.Contracts.DeviceAccess;
	using Quarevia.SDK.Twint.Beacon;
	using Quarevia.SDK.Twint.DeviceAccess.Factories;
	using System.Net;

	internal class AppSetup : Quarevia.PaymentTerminal.AppSetup
	{
		/// <summary>
		/// The static constructor runs once per process, so every later ServicePointManager-based
		/// connection uses TLS 1.2.
		/// </summary>
		static AppSetup() => ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

		protected override void RegisterDependencies(ContainerBuilder containerBuilder)
		{
			// Autofac lets the last registration for a service win, so calling base first lets
			// these registrations replace any base ones for the same interfaces.
			base.RegisterDependencies(containerBuilder);

			containerBuilder.RegisterType<Quarevia.Stubs.Devices.SimulatedAccessFactory>().As<IAccessFactory>().SingleInstance();
			// Both interfaces are declared on one registration, so with SingleInstance they
			// resolve to the same object.
			containerBuilder.RegisterType<Quarevia.Stubs.Devices.Twint.SimulatedBeaconPorts>().As<IDeviceAccessFactory>().As<IDeviceAccessMonitor>().SingleInstance();
			containerBuilder.RegisterType<CardReaders>().As<ICardReaders>().SingleInstance();
			containerBuilder.RegisterType<Beacons>().As<IBeacons>().SingleInstance();
			containerBuilder.RegisterType<Services.KeyboardService>().As<Quarevia.PaymentTerminal.Services.IKeyboardService>().SingleInstance();
			containerBuilder.RegisterType<Services.Device>().As<Quarevia.PaymentTerminal.Services.IDevice>().SingleInstance();
			containerBuilder.RegisterType<Services.KeyVaultStorage>().As<Quarevia.PaymentTerminal.Services.ISecureStorage>().WithParameter(new TypedParameter(typeof(char[]), "{KEY-VAULT-PASSWORD-PLACEHOLDER}".ToCharArray())).SingleInstance();
		}
	}
}
