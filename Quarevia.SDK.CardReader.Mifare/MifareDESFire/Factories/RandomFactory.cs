namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories
{
    using System;

    /// <summary>
    /// Factory of dot net random
    /// </summary>
    public class RandomFactory : IRandomFactory
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RandomFactory()
        {
        }

        /// <summary>
        /// Create a new Random.
        /// </summary>
        /// <returns>New random.</returns>
        public Random Create()
        {
            // Each call returns a separate Random, so callers never share one generator's state.
            return new Random();
        }
    }
}
