namespace Quarevia.SDK.Contracts.Access.DeviceAccess
{
    /// <summary>
    /// This interface defines the behavior of a Generic Device Access.
    /// </summary>
    public interface IDeviceAccess : IAccess
    {
        /// <summary>
        /// Opens this instance.
        /// </summary>
        void Open();

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Reads the data.
        /// </summary>
        byte[] ReadData();

        /// <summary>
        /// Writes the data.
        /// </summary>
        void WriteData(byte[] data);

        /// <summary>
        /// Gets or sets the read timeout.
        /// </summary>
        /// <value>
        /// The read timeout.
        /// </value>
        int ReadTimeout { get; set; }

        /// <summary>
        /// Gets or sets the write timeout.
        /// </summary>
        /// <value>
        /// The write timeout.
        /// </value>
        int WriteTimeout { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is open; otherwise, <c>false</c>.
        /// </value>
        bool IsOpen { get; }
    }
}
