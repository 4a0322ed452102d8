/*
 * Accepts an advanced response as a login-ID list only when its response ID is LoginListIds and
 * its payload is a non-empty whole number of 8-byte entries.
 */
using System.Reflection;
using FMB.Configurator.ResponseValidators;
using log4net;
using static UI.Core.Helpers.Enums.AdvancedCommand;

namespace UI.Core.Communication.ResponseValidators
{
  /// <inheritdoc cref="ILogInListResponseValidator" />
  public class LogInListResponseValidator : ILogInListResponseValidator
  {
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <inheritdoc cref="ILogInListResponseValidator"/>
    public bool IsValid(Responses.AdvancedResponses.IAdvancedResponse response)
    {
      if (response.ResponseId != ResponseId.LoginListIds)
      {
        return false;
      }

      const int logInIdSize = 8;

      // Example: a 24-byte payload holds three IDs and passes, while a payload of 0 or 20 bytes
      // fails.
      return ((response.PayloadLength != 0) && ((response.PayloadLength % logInIdSize) == 0));
    }
  }
}
