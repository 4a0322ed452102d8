/*
 * Switches a digital output, chosen by integer id, on or off.
 */
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;

namespace UI.Core
{
    public interface IToggle
    {
        Task<Result> ToggleOnDout(int id, CancellationToken cancellationToken);

        Task<Result> ToggleOffDout(int id, CancellationToken cancellationToken);
    }
}
