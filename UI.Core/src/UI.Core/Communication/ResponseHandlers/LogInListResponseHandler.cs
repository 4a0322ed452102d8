/*
 * Turns a login-list response into a collection of 64-bit IDs: the validator gates the response,
 * the payload is split with Split(8), and the parser converts each piece. A response that fails
 * validation yields a failed Result, and the parser is not called.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FMB.Configurator.ResponseValidators;
using UI.Core.Communication.Responses.AdvancedResponses;
using Configuration.Generator.Extensions;
using log4net;
using Jalterex.Functional;
using Result = Jalterex.Functional.Result;

namespace UI.Core.Communication.ResponseHandlers
{
	public class LogInListResponseHandler : ILogInListResponseHandler
	{
		private readonly ILogInListResponseValidator _validator;
		private readonly ResponseParsers.ILogInListResponseParser _responseParser;
		
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public LogInListResponseHandler(ILogInListResponseValidator validator, ResponseParsers.ILogInListResponseParser responseParser)
		{
			// Both dependencies are required; a null one throws ArgumentNullException when the
			// handler is built, not when the first response arrives.
			_validator = validator ?? throw new ArgumentNullException(nameof(validator), "Validator must be specified.");
			_responseParser = responseParser ?? throw new ArgumentNullException(nameof(responseParser), "Response parser must be specified");
		}

		public Result<ICollection<ulong>> HandleResponse(IAdvancedResponse response)
		{
			if (!_validator.IsValid(response))
			{
				return Result.Fail<ICollection<ulong>>("Error. LoginListIds response not valid.");
			}

			// LogInListResponseParser reads one UInt64 from offset 0 of each piece, so each piece
			// stands for one ID.
			ICollection<byte[]> ids = response.Payload.Split(8);

			return Result.Ok(_responseParser.ParseIds(ids));
		}
	}
}
