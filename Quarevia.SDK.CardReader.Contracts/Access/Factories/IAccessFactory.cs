/*
 * Declares a factory that builds an IAccess from an access type string, a name and a parameter
 * list.
 */
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.Contracts.Access;

namespace Quarevia.SDK.CardReader.Contracts.Access.Factories
{
    public interface IAccessFactory
    {
        IAccess Create(string accessType, string name, IParameterList accessParameterList);
    }
}
