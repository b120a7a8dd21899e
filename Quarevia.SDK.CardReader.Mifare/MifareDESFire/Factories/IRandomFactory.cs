namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories
{
    using System;

    /// <summary>
    /// Factory of dot net random
    /// </summary>
    public interface IRandomFactory
    {
        /// <summary>
        /// Create a new Random.
        /// </summary>
        Random Create();
    }
}
