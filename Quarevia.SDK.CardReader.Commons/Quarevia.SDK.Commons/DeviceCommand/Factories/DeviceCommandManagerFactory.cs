namespace Quarevia.SDK.Commons.DeviceCommand.Factories
{
    /// <summary>
    /// Manager factory
    /// </summary>
    public class DeviceCommandManagerFactory : IDeviceCommandManagerFactory
    {
        /// <summary>
        /// Create a new manager
        /// </summary>
        /// <returns>Device command manager</returns>
        public IDeviceCommandManager Create()
        {
            // Each call creates a separate manager; no instance is cached or shared.
            return new DeviceCommandManager();
        }
        
        
    }
}
