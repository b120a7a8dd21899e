namespace Quarevia.SDK.Contracts.Access
{
    public interface IAccess
    {
        /// <summary>
        /// Gets or sets the name of the connection.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }
    }
}
