namespace Quarevia.SDK.Contracts.Access
{
    /// <summary>
    ///     Access to the medias and devices in the security shield.
    /// </summary>
    public interface IAccess
    {
        /// <summary>
        /// Name of the access, writable through IDeviceAccess and IMediaAccessReader too.
        /// </summary>
        string Name { get; set; }
    }
}
