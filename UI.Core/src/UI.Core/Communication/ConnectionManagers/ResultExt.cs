/*
 * Turns a Maybe into an already-completed task: an empty Maybe becomes a failed Result carrying
 * errorMessage, otherwise Ok wraps the value.
 */
using System.Threading.Tasks;
using Jalterex.Functional;

namespace UI.Core.Communication.ConnectionManagers
{
	public static class ResultExt
	{
		public static async Task<Result<T>> ToTaskResult<T>(
			this Maybe<T> maybe,
			string errorMessage)
            where T : class
		{
			if (maybe.HasNoValue)
			{
				return await Task.FromResult(Result.Fail<T>(errorMessage));
			}

			return await Task.FromResult(Result.Ok(maybe.Value));
		}
	}
}
