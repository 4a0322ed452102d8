using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;

namespace SerialPortWrapper
{
    public interface ILink
    {
        bool LinkCreated { get; }

        bool Connected { get; }

        string Address { get; }

        LinkType LinkType { get; }

        Task<Result> OpenAsync(string target, CancellationToken cancellationToken);

        void Close();

        Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken);

        Task<bool> WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken);

        Task<Result> WriteAsync(ICommand command, CancellationToken cancellationToken = default);

        Task<Maybe<Response>> ReadAsync(CancellationToken cancellationToken);

        Task<Maybe<Response>> ReadAsync(CancellationToken cancellationToken, byte[] terminator);

        Task<Maybe<Response>> ReadAsync(byte[] protocolId, byte[] requestId, CancellationToken cancellationToken);
    }
}
