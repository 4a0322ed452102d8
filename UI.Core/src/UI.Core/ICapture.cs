/*
 * Diagnostic captures on the device: a log collected within a timeout into a StringBuilder, a dump
 * saved to a directory, and accelerometer capture start, stop and upload. Every operation is
 * asynchronous and cancellable, and reports its outcome through a Result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using UI.Core.Communication.Responses.AdvancedResponses.Parsers;

namespace UI.Core
{
    public interface ICapture
    {
        Task<Result<StringBuilder>> CaptureLog(TimeSpan logCaptureTimeout, CancellationToken cancellationToken);

        Task<Result> CaptureDump(string directoryPath, CancellationToken cancellationToken);

        Task<Result> StartCaptureAcc(int accCaptureTime, CancellationToken cancellationToken);

        Task<Result> StopCaptureAcc(CancellationToken cancellationToken);

        Task<Result<List<AccResult>>> UploadAccData(string logDir, CancellationToken cancellationToken);
    }
}
