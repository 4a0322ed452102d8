/*
 * Declares a yes-or-no validity check for advanced responses to login-list requests.
 */
using UI.Core.Communication.Responses.AdvancedResponses;

namespace FMB.Configurator.ResponseValidators
{
    public interface ILogInListResponseValidator
    {
        bool IsValid(IAdvancedResponse response);
    }
}
