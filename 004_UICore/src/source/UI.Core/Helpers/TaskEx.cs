using System;
using System.Threading;
using System.Threading.Tasks;

namespace UI.Core.Helpers
{
    public static class TaskEx
    {
        public static Task Delay(TimeSpan delay, CancellationToken cancellationToken)
        {
            return Task.Delay(delay, cancellationToken);
        }
    }
}
