namespace Quarevia.SDK.CardReader.Commons.Cryptography.Key
{
    /// <summary>
    /// Cryptographic session: the provider and the mechanism the keys are used with
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Both values are kept as given, without checks, and are read-only after construction.
        /// </summary>
        public Session(string providerName, MechanismType mechanism)
        {
            ProviderName = providerName;
            Mechanism = mechanism;
        }

        public string ProviderName { get; private set; }

        public MechanismType Mechanism { get; private set; }
    }
}
