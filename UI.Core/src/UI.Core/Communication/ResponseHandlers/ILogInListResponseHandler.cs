using System.Collections.Generic;
using Jalterex.Functional;
using UI.Core.Communication.Responses.AdvancedResponses;

namespace UI.Core.Communication.ResponseHandlers
{
	public interface ILogInListResponseHandler
	{
		/// <summary>
		/// Gives the ids carried by a login-list response, or a failure.
		/// </summary>
		Result<ICollection<ulong>> HandleResponse(IAdvancedResponse response);
	}
}
