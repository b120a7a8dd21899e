/*
 * Registers services on one builder and builds the container from it; subclasses override
 * RegisterDependencies to add their own registrations before the build.
 */
namespace Quarevia.PaymentTerminal
{
	using Autofac;
	using Quarevia.PaymentTerminal.Services;

	public class AppSetup
	{
		public ContainerBuilder ContainerBuilder { get; } = new ContainerBuilder();

		public IContainer CreateContainer()
		{
			this.RegisterDependencies(this.ContainerBuilder);
			return this.ContainerBuilder.Build();
		}

		protected virtual void RegisterDependencies(ContainerBuilder containerBuilder)
		{
			// SingleInstance gives one LaunchService per container, shared by every resolution of
			// ILaunchService.
			containerBuilder.RegisterType<LaunchService>().As<ILaunchService>().SingleInstance();
		}
	}
}
