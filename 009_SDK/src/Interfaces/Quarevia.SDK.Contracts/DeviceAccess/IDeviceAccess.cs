namespace Quarevia.SDK.Contracts.Access.DeviceAccess
{
    /// <summary>
    /// Interface IDeviceAccess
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
        /// <returns>System.Byte[].</returns>
        byte[] ReadData();

        /// <summary>
        /// Writes the data.
        /// </summary>
        /// <param name="data">The data.</param>
        void WriteData(byte[] data);

        /// <summary>
        /// Gets or sets the read timeout.
        /// </summary>
        /// <value>The read timeout.</value>
        int ReadTimeout { get; set; }

        /// <summary>
        /// Gets or sets the write timeout.
        /// </summary>
        /// <value>The write timeout.</value>
        int WriteTimeout { get; set; }

        /// <summary>
        /// true if port is open for data transactions.
        /// </summary>
        bool IsOpen { get; }
    }
}
