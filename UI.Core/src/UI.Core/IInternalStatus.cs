/*
 * Device status operations: resetting the sent and received SMS and data counters, and reading
 * internal, extended, I/O, OBD and LVCAN status as lists of response values. It also formats the
 * micro SD card and fetches sensor ids by sensor type.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SerialPortWrapper;
using Jalterex.Functional;
using UI.Core.Conventions;
using UI.Core.Helpers.Enums;

namespace UI.Core
{
    public interface IInternalStatus
    {
        Task<Result> OnResetReceivedSms(CancellationToken cancellationToken);

        Task<Result> OnResetSentSms(CancellationToken cancellationToken);

        Task<Result> OnResetReceivedData(CancellationToken cancellationToken);

        Task<Result> OnResetSentData(CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> OnGetInternalStatus(CancellationToken cancellationToken);

        /// <summary>
        /// Extended status is requested one group at a time, selected by the
        /// ExtendedStatusDataGroup argument.
        /// </summary>
        Task<Result<List<ResponseValue>>> OnGetExtendedStatusGroup(ExtendedStatusDataGroup extendedStatusDataGroup, CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> OnGetIoStatus(CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> OnGetObdStatus(CancellationToken cancellationToken);

        Task<Result<List<ResponseValue>>> OnGetLvcanStatus(CancellationToken cancellationToken);

        Task<Result> OnFormatMicroSd(CancellationToken cancellationToken);

        /// <summary>
        /// The ids come back as a raw byte array, so the caller interprets them for the requested
        /// sensor type.
        /// </summary>
        Task<Result<byte[]>> GetSenorsIds(UI.Core.Helpers.Enums.SensorType sensorType, CancellationToken cancellationToken);
    }
}
