using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using SerialPortWrapper;
using Jalterex.Firmware;
using Jalterex.Functional;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Commands.AdvancedCommands;
using UI.Core.Communication.Commands.BluetoothControlCommands;
using UI.Core.Communication.Commands.KeywordCommands;
using UI.Core.Communication.Commands.StoreConfiguration;
using UI.Core.Communication.DeviceExceptionalFeatures;
using UI.Core.Communication.Events;
using UI.Core.Communication.Events.CertificateUpload;
using UI.Core.Communication.Events.FileDownload;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Models.FileManagement;
using UI.Core.Communication.ResponseHandlers;
using UI.Core.Communication.Responses;
using UI.Core.Communication.Responses.AdvancedResponses;
using UI.Core.Communication.Responses.AdvancedResponses.Parsers;
using UI.Core.Container;
using UI.Core.Conventions;
using UI.Core.EventMessenger;
using UI.Core.Helpers;
using UI.Core.Helpers.Enums;
using UI.Core.Helpers.Enums.FileManagement;
using UI.Core.Helpers.Extensions;
using UI.Core.Helpers.Writers;
using Unity;
using AdvancedCommand = UI.Core.Helpers.Enums.AdvancedCommand;

namespace UI.Core.Communication.ConnectionManagers
{
    public sealed class ConnectionManager : IConnectionManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static Result<int> GetStoreConfigurationValue(Response response)
        {
            var responseValues = StoreConfigurationResponse.GetResponseValues(response);
            if (responseValues.HasNoValue)
                return Result.Fail<int>("Conversion failed");
            
            if (responseValues.Value is null || responseValues.Value.Count == 0)
                return Result.Fail<int>("No response");
            
            var value = responseValues.Value[0].Value?.ToString();
            if (value is null || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var valueInt))
                return Result.Fail<int>("No response");
            
            return Result.Ok(valueInt);
        }

        private readonly CommandFactory _commandFactory = new();
        private readonly AsyncSemaphore _semaphore = new();
        private const int SerialPortReadRecordsTimeout = 30000; // 30 seconds
        private const int BlueToothReadRecordsTimeout = 60000; // 1 minute

        public ILogInListResponseHandler LogInListResponseHandler { get; set; } = DependencyFactory.Container.Resolve<ILogInListResponseHandler>();
        public static ConnectionManager CreateSerial()
        {
            return new ConnectionManager(SerialPortWrapper.Link.SerialPort(), 10000);
        }

        public static ConnectionManager CreateBlueTooth()
        {
            return new ConnectionManager(SerialPortWrapper.Link.BlueTooth(), SerialPortReadRecordsTimeout);
        }

        private ConnectionManager(ILink link, int timeout)
        {
            Link = link;
            Timeout = timeout;
        }

        public ILink Link { get; }
        public int Timeout { get; }

        private async Task<Result> InternalConnect(CancellationToken cancellationToken)
        {
            return await Link.WriteAsync(ConnectCommand.Default, cancellationToken)
                .OnSuccess(() =>
                    ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, Encoding.ASCII.GetBytes("<CFG_CONNECT>\r")),
                            Timeout,
                            "Connect command timeout",
                            cancellationToken)
                        .ToResult("Failed to get connect response", Log))
                .Ensure(x => x.Text.Contains("<CFG_CONNECT>\r"), "While connecting to device, response to 'cfg_connect' was unexpected")
                .ConfigureAwait(false);
        }

        public async Task<Result<DeviceInfo>> GetDeviceInfo(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await GetDeviceInfoInternal(cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private Task<Result<DeviceInfo>> GetDeviceInfoInternal(CancellationToken cancellationToken)
        {
            return Link.WriteAsync(InfoCommand.Default, cancellationToken)
                .OnSuccess(() => ResultTimeoutExtension
                    .ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, $"Info command timed out", cancellationToken)
                    .ToResult("Not connected", Log))
                .OnSuccess(infoResponse => GetInfoValues(infoResponse).ToResult("Failed to get info", Log));
        }
        
        public async Task<Result<DeviceInfo>> GetDeviceInfoFromPort(string target, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await GetDeviceInfoFromPortInternal(target, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<UartBootModeStatusType>> GetUartBootModeStatus(CancellationToken cancellationToken)
        {
            var command = UartBootModeStatusCommand.Default;
            var responseResult = await Link.WriteAsync(command, cancellationToken)
                .OnSuccess(() => ResultTimeoutExtension
                    .ExecuteWithTimeout(token => Link.ReadAsync(token, new byte[] { 13 }),
                        Timeout,
                        "Timeout",
                        cancellationToken)
                    .ToResult("Failed to get uart boot mode status"));

            if (responseResult.IsFailure)
                return Result.Fail<UartBootModeStatusType>(responseResult.Error, Log);

            if (responseResult.Value.Text.Length < command.ResponseBase.Length + command.ValueLength)
                return Result.Fail<UartBootModeStatusType>("Invalid uart boot mode status response received " + responseResult.Value.Text, Log);

            var responseText = responseResult.Value.Text;
            if (!Enum.TryParse(responseText.Substring(command.ResponseBase.Length, command.ValueLength), out UartBootModeStatusType status))
                return Result.Fail<UartBootModeStatusType>("Invalid uart boot mode status response received " + responseResult.Value.Text, Log);

            return Result.Ok(status);
        }

        private async Task<Result<DeviceInfo>> GetDeviceInfoFromPortInternal(string target, CancellationToken cancellationToken)
        {
            if (Link.LinkCreated)
            {
                return Result.Fail<DeviceInfo>($"Tried to get info from {target}, but link is already busy");
            }

            Log.DebugFormat("Connecting to {0}", target);
            var deviceInfo = await Link.OpenAsync(target, cancellationToken)
                .OnSuccess(() => Link.WriteAsync(DisableLogCommand.Default, cancellationToken))
                .OnSuccess(() => ResultTimeoutExtension
                    .ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Log disable timeout", cancellationToken)
                    .ToResult("Not connected", Log))
                .OnSuccess(_ => GetDeviceInfoInternal(cancellationToken)).ConfigureAwait(false);

            if (deviceInfo.IsSuccess)
                await Link.WriteAsync(EnableLogCommand.Default, cancellationToken).ConfigureAwait(false);

            Link.Close();
            Log.DebugFormat("Finished with {0}", target);
            return deviceInfo;
        }

        public async Task<LinkGuard> LockAsync(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            return new LinkGuard(_semaphore, Link);
        }

        public async Task<Result> Connect(string target, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var result = await Link.OpenAsync(target, cancellationToken).ConfigureAwait(false);
                if (result.IsFailure)
                {
                    Link.Close();
                    Log.Error(result.Error);
                    return result;
                }

                var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);
                if (!connectResult.IsSuccess)
                {
                    Link.Close();
                    Log.Error(connectResult.Error);
                    return connectResult;
                }

                return Result.Ok();
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result> Disconnect(string target, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await Link.WriteAsync(DisconnectCommand.Default, cancellationToken)
                        .OnBoth(_ => Link.Close()).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<List<ResponseValue>>> ReadConfiguration(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                for (var attempt = 0; attempt < 10; attempt++)
                {
                    var readConfigurationResult = await Link.WriteAsync(ReadConfigurationCommand.Default, cancellationToken)
                        .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 0x17, 0x1C, 0x14, 0x00, 0x0D }),
                            Timeout,
                            "Read configuration timeout",
                            cancellationToken)
                            .ToResult("Failed read configuration"))
                        .OnSuccess(response => GetConfigurationValues(response).ToResult("Failed to get parameters"))
                        .ConfigureAwait(false);

                    if (readConfigurationResult.IsSuccess)
                        return readConfigurationResult;

                    await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).ConfigureAwait(false);
                }

                return Result.Fail<List<ResponseValue>>("Failed to read configuration");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result> StoreConfiguration(Dictionary<int, object> propertyEntries,
            IDeviceFeatures deviceFeatures,
            CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                var commands = SetParametersCommand.Create(propertyEntries.Select(x => new SetParameter(x.Key, x.Value)));
                foreach (var command in commands)
                {
                    var setParametersResult = await Link.WriteAsync(command, cancellationToken)
                        .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] {13}),
                            Timeout,
                            "Failed to get response",
                            cancellationToken)
                            .ToResult("Failed to get response"))
                        .OnSuccess(response => response.ToResult()
                            .OnSuccess(SetParametersResponse.GetResponseValues)
                            .OnSuccess(responseValues => responseValues.FirstOrDefault().Value)
                            .OnSuccess(value => int.TryParse(value.ToString(), out var count) ? count : -1))
                        .Ensure(paramCount => paramCount == command.ParameterCount, "SETPARAM_RESULT does not match")
                        .ConfigureAwait(false);

                    if (setParametersResult.IsFailure)
                        return setParametersResult;
                }

                var storeConfigurationTimeout = deviceFeatures.StoreConfigurationTimeouts()
                    .TryGetValue(Link.LinkType, out var timeout)
                    ? timeout
                    : Timeout;

                return await Link.WriteAsync(new StoreConfigurationCommand(), cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                        token => Link.ReadAsync(token, new byte[] {13}),
                        storeConfigurationTimeout,
                        "Timeout",
                        cancellationToken)
                        .ToResult("Failed get response"))
                    .OnSuccess(GetStoreConfigurationValue)
                    .Ensure(value => value == 1, "Save command failed")
                    .ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<SimOperationInfo>> SimPinOperation(string port, SimPinOperationCode operationCode, string currentPin, string newPin,
            CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = new SimPinOperationCommand(operationCode, currentPin, newPin);
                var simPinResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(async () => await ResultTimeoutExtension.ExecuteWithTimeout(
                        token => Link.ReadAsync(token, new byte[] { 13 }),
                        operationCode == SimPinOperationCode.ToggleActiveSim ? 25000 : Timeout,
                        "Timeout",
                        cancellationToken)
                        .ToResult("Failed set simpin"))
                    .OnSuccess(response => response.ToResult()
                        .OnSuccess(responseDefault => SimOperationResponse.GetResponseValues(responseDefault)))
                    .ConfigureAwait(false);

                return simPinResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> SetKeyword(string keyword, string keywordRepeat, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = new SetKeywordCommand(keyword, keywordRepeat);
                var keywordResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to set keyword"))
                    .OnSuccess(response => GetKeywordInfo(response))
                    .ConfigureAwait(false);

                return keywordResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = new EnterKeywordCommand(keyword);
                var keywordResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed enter keyword"))
                    .OnSuccess(GetKeywordInfo)
                    .ConfigureAwait(false);

                return keywordResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await GetKeywordStatusInternal(cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<KeywordInfo>> GetKeywordStatus(string target, bool disableLog, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                if (disableLog)
                {
                    var result = await Link.OpenAsync(target, cancellationToken)
                        .OnSuccess(() => Link.WriteAsync(DisableLogCommand.Default, cancellationToken))
                        .OnSuccess(() => ResultTimeoutExtension
                            .ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Log disable timeout", cancellationToken)
                            .ToResult("Not connected", Log))
                        .ConfigureAwait(false);

                    if (result.IsFailure)
                    {
                        Link.Close();
                        return Result.Fail<KeywordInfo>("Failed to disable log");
                    }
                }

                var keywordInfo = await GetKeywordStatusInternal(cancellationToken).ConfigureAwait(false);

                if (disableLog)
                {
                    await Link.WriteAsync(EnableLogCommand.Default, cancellationToken)
                        .OnBoth(_ => Link.Close()).ConfigureAwait(false);
                }

                return keywordInfo;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private Task<Result<KeywordInfo>> GetKeywordStatusInternal(CancellationToken cancellationToken)
        {
            var keywordResult = Link.WriteAsync(GetKeywordStatusCommand.Default, cancellationToken)
                .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                        token => Link.ReadAsync(token, new byte[] { 13 }),
                        Timeout,
                        "Timeout",
                        cancellationToken)
                    .ToResult("Failed to get keyword status"))
                .OnSuccess(response => GetKeywordInfo(response));

            return keywordResult.ToResult("Failed to get response");
        }

        public async Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var keywordResult = await Link.WriteAsync(RemoveKeywordCommand.Default, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to get keyword status"))
                    .OnSuccess(response => GetKeywordInfo(response))
                    .ConfigureAwait(false);

                return keywordResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> ChangeKeyword(string oldKeyword, string newKeyword, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = new ChangeKeywordCommand(oldKeyword, newKeyword);
                var keywordResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to change keyword"))
                    .OnSuccess(response => GetKeywordInfo(response))
                    .ConfigureAwait(false);

                return keywordResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<string>> GetUnlockCode(string target, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var result = await Link.OpenAsync(target, cancellationToken)
                    .OnSuccess(() => Link.WriteAsync(DisableLogCommand.Default, cancellationToken))
                    .OnSuccess(() => ResultTimeoutExtension
                        .ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Log disable timeout", cancellationToken)
                        .ToResult("Not connected", Log))
                    .ConfigureAwait(false);

                if (result.IsFailure)
                {
                    Link.Close();
                    return Result.Fail<string>("Failed to disable log");
                }

                var command = GetKeywordUnlockCommand.Default;
                var unlockCode = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to get unlock code"))
                    .ConfigureAwait(false);

                await Link.WriteAsync(EnableLogCommand.Default, cancellationToken)
                    .OnBoth(_ => Link.Close())
                    .ConfigureAwait(false);

                if (unlockCode.IsFailure)
                {
                    return Result.Fail<string>(unlockCode.Error);
                }

                var resultAsText = unlockCode.Value.Text;
                if (!resultAsText.StartsWith("<UNLCKCODE>"))
                {
                    return Result.Fail<string>("Invalid response");
                }

                var code = resultAsText.Replace("<UNLCKCODE>:", string.Empty).TrimEnd('\r');

                return Result.Ok(code);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = new UnlockCommand(code);
                var keywordResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed enter keyword"))
                    .OnSuccess(response => GetKeywordInfo(response))
                    .ConfigureAwait(false);

                return keywordResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result> ResetToDefault(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var resetToDefaultCommand = ResetToDefaultCommand.Default;
                var storeConfigurationCommand = new StoreConfigurationCommand();

                return await Link.WriteAsync(resetToDefaultCommand, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] {13}),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed reset to default"))
                    .Ensure(response => string.Equals(response.Text, "<DEFAULT_CFG_END>\r", StringComparison.Ordinal), "Reset failed")
                    .OnSuccess(response => Link.WriteAsync(storeConfigurationCommand, cancellationToken))
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] {13}),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed get responce"))
                    .OnSuccess(response => GetStoreConfigurationValue(response))
                    .Ensure(value => value == 1, "Save command failed")
                    .ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result> ReadRecords(string imei, FileInfo fileInfo, CancellationToken cancellationToken, bool canDeleteRecords)
        {
            var timeoutOverride = 0;
            if (Link.LinkType == LinkType.Serial)
            {
                timeoutOverride = SerialPortReadRecordsTimeout;
            }

            if (Link.LinkType == LinkType.Bluetooth)
            {
                timeoutOverride = BlueToothReadRecordsTimeout;
            }

            Log.Debug("[Reading records] Start");

            RecordsFileWriter writer = default;
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                Messenger.Instance.Send(new TransmissionEventArgs(TransmissionState.Initializing));
                var totalRecordCount = 0L;

                var result = await _commandFactory.CreateCommand(AdvancedCommand.CommandId.RequestAvlDataRecordsCount, timeoutOverride)
                    .ToTaskResult("Invalid command")
                    .OnSuccess(command => Link.WriteAsync(command, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(command, cancellationToken))
                        .OnSuccess(res => AdvancedReadInternal(command, AdvancedCommand.ResponseId.AvlDataRecordsCount, cancellationToken))
                        .OnSuccess(res =>
                        {
                            totalRecordCount = EndianBitConverter.ToInt64(res.Payload, 0);
                            return res;
                        })).ConfigureAwait(false);

                if (result.IsFailure)
                {
                    Log.ErrorFormat("Failed to read records. Error: {0}", result.Error);
                    return Result.Fail(result.Error);
                }

                Log.DebugFormat($"--> Total records available {totalRecordCount}");

                if (totalRecordCount == 0)
                    return Result.Fail("There are no records");

                Messenger.Instance.Send(new TransmissionEventArgs(TransmissionState.TransmissionTotalDataCount, (int) totalRecordCount));

                var imeiBytes = Encoding.ASCII.GetBytes(imei);
                var lengthPrefixedImeiBytes = new byte[imeiBytes.Length + 2];
                Array.Copy(EndianBitConverter.GetBytes((short) imeiBytes.Length), 0, lengthPrefixedImeiBytes, 0, 2);
                Array.Copy(imeiBytes, 0, lengthPrefixedImeiBytes, 2, imeiBytes.Length);

                writer = new RecordsFileWriter(fileInfo);
                writer.Write(lengthPrefixedImeiBytes);
                Result<AdvancedResponse> deleteRecordsResult = default;
                while (true)
                {
                    var getRecordsCommand = _commandFactory.CreateCommand(AdvancedCommand.CommandId.RequestAvlDataRecords, timeoutOverride);

                    var recordsResult = await Link.WriteAsync(getRecordsCommand.Value, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(getRecordsCommand.Value, new[] {getRecordsCommand.Value.ExpectedResponseId, AdvancedCommand.ResponseId.RecordsCount}, cancellationToken))
                        .ConfigureAwait(false);

                    while (true)
                    {
                        if (recordsResult.IsFailure)
                        {
                            Log.ErrorFormat("Failed to read records. Error: {0}", recordsResult.Error);
                            return Result.Fail(recordsResult.Error);
                        }

                        if (!RecordsCountResponse.TryParse(recordsResult.Value, out var corruptedCount, out var _))
                        {
                            break;
                        }

                        Messenger.Instance.Send(new TransmissionEventArgs(TransmissionState.TransmissionCorruptedDataCount, corruptedCount));
                        recordsResult = await AdvancedReadInternal(getRecordsCommand.Value, new[] {getRecordsCommand.Value.ExpectedResponseId, AdvancedCommand.ResponseId.RecordsCount}, cancellationToken).ConfigureAwait(false);
                    }

                    if (!AckResponse.TryParse(recordsResult.Value, out var ack) || ack == 0)
                    {
                        return Result.Ok();
                    }

                    var recordResult = await AdvancedReadInternal(getRecordsCommand.Value, AdvancedCommand.ResponseId.AvlDataRecord, cancellationToken).ConfigureAwait(false);
                    if (recordResult.IsFailure)
                    {
                        Log.ErrorFormat("Failed to read records. Error: {0}", recordResult.Error);
                        return Result.Fail(recordResult.Error);
                    }

                    if (recordResult.Value.PayloadLength == 0)
                        return Result.Ok();

                    var writeCount = writer.Write(recordResult.Value.Payload);
                    Messenger.Instance.Send(new TransmissionEventArgs(TransmissionState.TransmissionValidDataCount, writeCount));

                    if (canDeleteRecords)
                    {
                        deleteRecordsResult = await _commandFactory.CreateCommand(AdvancedCommand.CommandId.DeleteAvlDataRecords, timeoutOverride)
                            .ToTaskResult("Invalid command")
                            .OnSuccess(command => Link.WriteAsync(command, cancellationToken)
                                .OnSuccess(() => AdvancedReadInternal(command, cancellationToken))).ConfigureAwait(false);

                        if (deleteRecordsResult.IsSuccess)
                            continue;

                        break;
                    }
                }


                Log.ErrorFormat("Failed to read records. Error: {0}", deleteRecordsResult.Error);
                return Result.Fail(deleteRecordsResult.Error);
            }
            finally
            {
                Messenger.Instance.Send(new TransmissionEventArgs(TransmissionState.TransmissionEnded));
                _semaphore.Release();
                writer?.Save();
                Log.Debug("[Reading records] End");
            }
        }
        public Task<Result<List<ResponseValue>>> GetInternalDeviceStatus(CancellationToken cancellationToken)
        {
            return GetDeviceStatus(AdvancedCommand.CommandId.GetStatusData, cancellationToken);
        }
        public Task<Result<List<ResponseValue>>> GetExtendedDeviceStatus(ExtendedStatusDataGroup extendedStatusDataGroup, CancellationToken cancellationToken)
        {
            return GetExtendedDeviceStatusGroup(AdvancedCommand.CommandId.GetExtendedStatusData, extendedStatusDataGroup, cancellationToken);
        }
        public Task<Result<List<ResponseValue>>> GetIoDeviceStatus(CancellationToken cancellationToken)
        {
            return GetDeviceStatus(AdvancedCommand.CommandId.RequestIoInfo, cancellationToken);
        }

        public Task<Result<List<ResponseValue>>> GetObdDeviceStatus(CancellationToken cancellationToken)
        {
            return GetDeviceStatus(AdvancedCommand.CommandId.RequestObdInfo, cancellationToken);
        }

        public Task<Result<List<ResponseValue>>> GetLvcanDeviceStatus(CancellationToken cancellationToken)
        {
            return GetDeviceStatus(AdvancedCommand.CommandId.RequestLvcanInfo, cancellationToken);
        }

        private async Task<Result<List<ResponseValue>>> GetDeviceStatus(AdvancedCommand.CommandId commandId, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = _commandFactory.CreateCommand(commandId, 0)
                    .ToResult("Invalid command");

                if (command.IsFailure)
                    return Result.Fail<List<ResponseValue>>(command.Error);

                var additionalResponsesCount = await Link.WriteAsync(command.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(command.Value, AdvancedCommand.ResponseId.Ack, cancellationToken))
                    .OnSuccess(response => response.ToAdditionalResponsesCount(AdvancedCommand.ResponseId.Ack))
                    .ConfigureAwait(false);
                if (additionalResponsesCount.IsFailure)
                {
                    return Result.Fail<List<ResponseValue>>(additionalResponsesCount.Error);
                }

                Log.DebugFormat($"Expected packets: {additionalResponsesCount.Value}");

                var responseValues = new List<ResponseValue>();
                var responseFailed = false;
                for (var i = 0; i < additionalResponsesCount.Value; i++)
                {
                    await AdvancedReadInternal(command.Value, cancellationToken)
                        .OnFailure(() => responseFailed = true)
                        .OnSuccess(response => Result.Ok(StatusDataResponse.GetValues(response, false)))
                        .OnSuccess(values => responseValues.AddRange(values))
                        .ConfigureAwait(false);
                    if(responseFailed)
                    {
                        return Result.Fail<List<ResponseValue>>("Crc failed.");
                    }
                }

                return Result.Ok(responseValues);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task<Result<List<ResponseValue>>> GetExtendedDeviceStatusGroup(AdvancedCommand.CommandId commandId, ExtendedStatusDataGroup extendedStatusDataGroup, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var extendedDataGroup = extendedStatusDataGroup.Value();
                var command = _commandFactory.CreateCommand(commandId, extendedDataGroup, 0);

                var additionalResponsesCount = await Link.WriteAsync(command.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(command.Value, AdvancedCommand.ResponseId.Ack, cancellationToken))
                    .OnSuccess(response => response.ToAdditionalResponsesCount(AdvancedCommand.ResponseId.Ack))
                    .ConfigureAwait(false);
                if (additionalResponsesCount.IsFailure)
                {
                    return Result.Fail<List<ResponseValue>>(additionalResponsesCount.Error);
                }

                Log.DebugFormat($"Expected packets: {additionalResponsesCount.Value}");

                var responseValues = new List<ResponseValue>();
                var responseFailed = false;
                for (var i = 0; i < additionalResponsesCount.Value; i++)
                {
                    await AdvancedReadInternal(command.Value, cancellationToken)
                        .OnFailure(() => responseFailed = true)
                        .OnSuccess(response => Result.Ok(StatusDataResponse.GetValues(response, true)))
                        .OnSuccess(values => responseValues.AddRange(values))
                        .ConfigureAwait(false);
                    if(responseFailed)
                    {
                        return Result.Fail<List<ResponseValue>>("Crc failed.");
                    }
                }

                return Result.Ok(responseValues);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<byte[]>> GetSenorsIds(SensorType sensorType, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                var commandId = sensorType == SensorType.Fuel
                    ? AdvancedCommand.CommandId.RequestLlsFuelIds
                    : AdvancedCommand.CommandId.RequestDallasTemperatureIds;

                var result = await _commandFactory.CreateCommand(commandId, 0)
                    .ToTaskResult("Invalid command")
                    .OnSuccess(command => Link.WriteAsync(command, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(command, cancellationToken))).ConfigureAwait(false);

                return result.IsSuccess 
                    ? Result.Ok(result.Value.Payload) 
                    : Result.Fail<byte[]>(result.Error);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public Task<Result> FormatMicroSd(CancellationToken cancellationToken)
        {
            return ExecuteAdvancedCommand(AdvancedCommand.CommandId.FormatMmcMicrosdCard, cancellationToken);
        }
        
        public Task<Result> ResetSentData(CancellationToken cancellationToken)
        {
            return ExecuteAdvancedCommand(AdvancedCommand.CommandId.ClearTotalSentSentRecvBytes, cancellationToken);
        }

        public Task<Result> ResetReceivedData(CancellationToken cancellationToken)
        {
            return ExecuteAdvancedCommand(AdvancedCommand.CommandId.ClearTotalSentRecvRecvBytes, cancellationToken);
        }

        public Task<Result> ResetSentSms(CancellationToken cancellationToken)
        {
            return ExecuteAdvancedCommand(AdvancedCommand.CommandId.ClearTotalSentSmsCount, cancellationToken);
        }

        public Task<Result> ResetReceivedSms(CancellationToken cancellationToken)
        {
            return ExecuteAdvancedCommand(AdvancedCommand.CommandId.ClearTotalRecvSmsCount, cancellationToken);
        }

        private async Task<Result> ExecuteAdvancedCommand(AdvancedCommand.CommandId commandId, byte[] payloadBytes, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await _commandFactory.CreateCommand(commandId, payloadBytes, 0)
                    .ToTaskResult("Invalid command")
                    .OnSuccess(command => Link.WriteAsync(command, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(command, cancellationToken))).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        private async Task<Result<AdvancedResponse>> ExecuteAdvancedCommandWithResponse(AdvancedCommand.CommandId commandId, byte[] payloadBytes, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await _commandFactory.CreateCommand(commandId, payloadBytes, 0)
                    .ToTaskResult("Invalid command")
                    .OnSuccess(command => Link.WriteAsync(command, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(command, cancellationToken))).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task<Result> ExecuteAdvancedCommandWithoutReading(AdvancedCommand.CommandId commandId, byte[] payloadBytes, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await _commandFactory.CreateCommand(commandId, payloadBytes, 0)
                    .ToTaskResult($"InvalidCommand")
                    .OnSuccess(command => Link.WriteAsync(command, cancellationToken)).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task<Result> ExecuteAdvancedCommand(AdvancedCommand.CommandId commandId, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await _commandFactory.CreateCommand(commandId, 0)
                    .ToTaskResult("Invalid command")
                    .OnSuccess(command => Link.WriteAsync(command, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(command, cancellationToken))).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private Task<Result<AdvancedResponse>> AdvancedReadInternal(Commands.AdvancedCommands.AdvancedCommand command, CancellationToken cancellationToken)
        {
            return AdvancedReadInternal(command, command.ExpectedResponseId, cancellationToken);
        }

        private Task<Result<AdvancedResponse>> AdvancedReadInternal(Commands.AdvancedCommands.AdvancedCommand command, AdvancedCommand.ResponseId expected, CancellationToken cancellationToken)
        {
            return AdvancedReadInternal(command, new[] {expected}, cancellationToken);
        }

        private Task<Result<AdvancedResponse>> AdvancedReadInternal(Commands.AdvancedCommands.AdvancedCommand command, AdvancedCommand.ResponseId[] expected, CancellationToken cancellationToken)
        {
            var timeout = command.TimeoutOverride > 0 ? command.TimeoutOverride : Timeout;
            string errorMessage;
            if (expected.First().ToString() == AdvancedCommand.ResponseId.Ack.ToString("G"))
            {
                errorMessage = "Failed to read records.";
            }
            else
            {
                errorMessage = $"Failed to get {string.Join(",", expected)}";
            }

            var readResult = ResultTimeoutExtension.ExecuteWithTimeout(
                    token => Link.ReadAsync(command.ProtocolId, command.RequestId, token),
                    timeout, "Read timeout", cancellationToken)
                .ToResult(errorMessage)
                .OnSuccess(response => response.ToAdvancedResponse(expected));

            return readResult.OnSuccess(advancedResponse =>
                    advancedResponse.IsValid 
                        ? Result.Ok(advancedResponse) 
                        : Result.Fail<AdvancedResponse>("CRC"));
        }
        
        
        public async Task<Result<BluetoothControlInfo>> EnableDiscoverable(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                const string timeout = "255";
                var command = BluetoothControlCommand.Create(BtScan.EnableDiscoverable, timeout);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] {13}),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        private static Maybe<BluetoothControlInfo> GetBluetoothControlInfo(Response response)
        {
            return response.ToResult()
                .OnSuccess(responseDefault => BluetoothControlResponse.GetResponseValues(responseDefault));
        }

        private static Maybe<KeywordInfo> GetKeywordInfo(Response response)
        {
            return response.ToResult()
                .OnSuccess(responseDefault => KeywordResponse.GetResponseValues(responseDefault));
        }

        public async Task<Result<BluetoothControlInfo>> StartScan(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtScan.StartScan, null);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<BluetoothControlInfo>> StopScan(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtScan.StopScan, null);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<BluetoothControlInfo>> GetScanState(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtScan.GetScanState, null);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<BluetoothControlInfo>> GetDiscoveredList(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtCtrl.GetDiscovered, null);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<BluetoothControlInfo>> GetPairedList(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtCtrl.GetPaired, null);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<BluetoothControlInfo>> StartPairing(string address, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtPair.StartPairingByAddress, address);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<BluetoothControlInfo>> GetPairingStatus(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtPair.GetPairingStatus, null);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<BluetoothControlInfo>> EnterPin(string pin, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtPair.EnterPin, pin);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<BluetoothControlInfo>> ClearAllPairedList(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtCtrl.ClearAllPaired, null);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<BluetoothControlInfo>> ClearPairedByAddress(string address, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = BluetoothControlCommand.Create(BtCtrl.ClearPairedByAddress, address);
                var btControlResult = await Link.WriteAsync(command, cancellationToken)
                    .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout(
                            token => Link.ReadAsync(token, new byte[] { 13 }),
                            Timeout,
                            "Timeout",
                            cancellationToken)
                        .ToResult("Failed to control bluetooth"))
                    .OnSuccess(GetBluetoothControlInfo)
                    .ConfigureAwait(false);

                return btControlResult.ToResult("Failed to get response");
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<List<ResponseValue>>> DiscoverBleDevices(CancellationToken cancellationToken)
        {
            const int timeoutOverride = SerialPortReadRecordsTimeout;
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = _commandFactory.CreateCommand(AdvancedCommand.CommandId.DiscoverBleDevices, timeoutOverride)
                    .ToResult("Invalid command");

                var additionalResponsesCount = await Link.WriteAsync(command.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(command.Value, AdvancedCommand.ResponseId.Ack, cancellationToken))
                    .OnSuccess(response => response.ToAdditionalResponsesCount(AdvancedCommand.ResponseId.Ack))
                    .ConfigureAwait(false);
                if (additionalResponsesCount.IsFailure)
                {
                    return Result.Fail<List<ResponseValue>>(additionalResponsesCount.Error);
                }

                Log.DebugFormat($"Expected packets: {additionalResponsesCount.Value}");

                var responseValues = new List<ResponseValue>();
                for (var i = 0; i < additionalResponsesCount.Value; i++)
                {
                    await AdvancedReadInternal(command.Value, cancellationToken)
                        .OnSuccess(response => ParseDiscoverBleResponse(response))
                        .OnSuccess(values => responseValues.AddRange(values))
                        .ConfigureAwait(false);
                }

                return Result.Ok(responseValues);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<List<ResponseValue>>> GetBleServices(byte[] address, CancellationToken cancellationToken)
        {
            const int timeoutOverride = SerialPortReadRecordsTimeout;
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = _commandFactory.CreateCommand(AdvancedCommand.CommandId.GetBleServices, address, timeoutOverride)
                    .ToResult("Invalid command");

                var additionalResponsesCount = await Link.WriteAsync(command.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(command.Value, AdvancedCommand.ResponseId.Ack, cancellationToken))
                    .OnSuccess(response => response.ToAdditionalResponsesCount(AdvancedCommand.ResponseId.Ack))
                    .ConfigureAwait(false);
                if (additionalResponsesCount.IsFailure)
                {
                    return Result.Fail<List<ResponseValue>>(additionalResponsesCount.Error);
                }

                Log.DebugFormat($"Expected packets: {additionalResponsesCount.Value}");

                var responseValues = new List<ResponseValue>();
                for (var i = 0; i < additionalResponsesCount.Value; i++)
                {
                    await AdvancedReadInternal(command.Value, cancellationToken)
                        .OnSuccess(response =>
                    {
                        var values = new BleServicesParser(response).GetValue();
                        responseValues.AddRange(values);
                    }).ConfigureAwait(false);
                }

                return Result.Ok(responseValues);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<StringBuilder>> CaptureLog(TimeSpan logCaptureTimeout, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);

            var sb = new StringBuilder();
            try
            {
                await Link.WriteAsync(EnableLogCommand.Default, cancellationToken).ConfigureAwait(false);
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                cts.CancelAfter(logCaptureTimeout);
                while (!cts.IsCancellationRequested)
                {
                    var response = await ResultTimeoutExtension
                        .ExecuteWithTimeout(token => Link.ReadAsync(token, new byte[] { 13 }), Timeout, "Timeout", cts.Token)
                        .ToResult("Got nothing")
                        .ConfigureAwait(false);

                    if (response.IsSuccess)
                        sb.Append(response.Value.Text);
                }

                await Link.WriteAsync(DisableLogCommand.Default)
                    .OnSuccess(() => ResultTimeoutExtension
                        .ExecuteWithTimeout(token => Link.ReadAsync(token), Timeout, "Log disable timeout", cancellationToken)
                        .ToResult("Not connected", Log))
                    .ConfigureAwait(false);
                return Result.Ok(sb);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result> StartCaptureAcc(int accCaptureTime, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var commandResult = _commandFactory.CreateCommand(AdvancedCommand.CommandId.RequestAccelerationCapture, new byte[] { (byte)accCaptureTime }, 0)
                    .ToTaskResult("Invalid command");

                var result = await commandResult.OnSuccess(command => Link.WriteAsync(command, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(command, cancellationToken))).ConfigureAwait(false);
                if (result.IsFailure)
                {
                    return result;
                }

                return new StartAccResponseParser(result.Value).GetValue();
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public Task<Result> StopCaptureAcc(CancellationToken cancellationToken)
        {
            return ExecuteAdvancedCommand(AdvancedCommand.CommandId.StopAccelerationCapture, cancellationToken);
        }

        public async Task<Result<List<AccResult>>> UploadAccData(string imei, string logDir, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var command = _commandFactory.CreateCommand(AdvancedCommand.CommandId.UploadAccelerationData, 0)
                    .ToResult("Invalid command");

                var additionalResponsesCount = await Link.WriteAsync(command.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(command.Value, AdvancedCommand.ResponseId.Ack, cancellationToken))
                    .OnSuccess(response => response.ToAdditionalResponsesCount(AdvancedCommand.ResponseId.Ack))
                    .ConfigureAwait(false);
                if (additionalResponsesCount.IsFailure)
                {
                    return Result.Fail<List<AccResult>>(additionalResponsesCount.Error);
                }

                Log.DebugFormat($"Expected packets: {additionalResponsesCount.Value}");

                var responses = new List<AdvancedResponse>();
                for (var i = 0; i < additionalResponsesCount.Value; i++)
                {
                    await AdvancedReadInternal(command.Value, cancellationToken)
                        .OnSuccess(response => responses.Add(response))
                        .ConfigureAwait(false);
                }

                return new AccResultParser(responses).GetValue();
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public Task<Result> ToggleOnDout(int id, CancellationToken cancellationToken)
        {
            return ExecuteAdvancedCommand(AdvancedCommand.CommandId.DoutControl, new byte[] {(byte) id, 1}, cancellationToken);
        }
        
        public Task<Result> ToggleOffDout(int id, CancellationToken cancellationToken)
        {
            return ExecuteAdvancedCommand(AdvancedCommand.CommandId.DoutControl, new byte[] {(byte) id, 0}, cancellationToken);
        }
        
        public async Task<Result<FileDumpStructure>> GetDumpFilesStructure(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var fileManagement = new FileManagement(FileManagementCommand.DownloadFile, new FileManagementParameter(FileManagementRequestParameter.Download, FileManagementParameterValue<byte>.Create(0x01)));
                var command = _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileManagement, fileManagement.ToBytes(), 0)
                    .ToResult("Invalid command");
            
                var additionalResponsesResult = await GetAdditionalResponses(command.Value, AdvancedCommand.ResponseId.Ack, cancellationToken).ConfigureAwait(false);
                if (additionalResponsesResult.IsFailure)
                {
                    return Result.Fail<FileDumpStructure>(additionalResponsesResult.Error);
                }
            
                return new CaptureDumpParser(additionalResponsesResult.Value).GetValue();
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<List<CertificateInDeviceInfo>>> ListExistingCertificateFiles(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            var fileTypes = new[] {FileManagementRequestParameterDownloadValue.RootCertificate, FileManagementRequestParameterDownloadValue.DeviceCertificate, FileManagementRequestParameterDownloadValue.DevicePrivateKey};
            try
            {
                var existingCertificateFilesInDevice = new List<CertificateInDeviceInfo>();
                foreach (var certificateFileType in fileTypes)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return Result.Fail<List<CertificateInDeviceInfo>>("Operation was cancelled");
                        
                    var downloadParameters = await CertificatesUtils.GenerateDownloadRequestParameters(certificateFileType).ConfigureAwait(false);
                    var downloadCommand = _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileManagement, downloadParameters.ToBytes(), 0)
                        .ToResult("Invalid command");

                    if (downloadCommand.IsFailure)
                        return Result.Fail<List<CertificateInDeviceInfo>>(downloadCommand.Error);
                    
                    var downloadAckResult = await Link.WriteAsync(downloadCommand.Value, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(downloadCommand.Value, AdvancedCommand.ResponseId.FileManagementRequestResponse, cancellationToken))
                        .OnSuccess(response => new CertificateExistanceInDeviceParser(response).GetValue())
                        .ConfigureAwait(false);

                    if (downloadAckResult.IsFailure)
                        return Result.Fail<List<CertificateInDeviceInfo>>(downloadAckResult.Error);

                    var fileName = downloadAckResult.Value;
                    if (!string.IsNullOrEmpty(fileName))
                        existingCertificateFilesInDevice.Add(new CertificateInDeviceInfo(fileName, certificateFileType));
                }
                
                return Result.Ok(existingCertificateFilesInDevice);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<FileUploadInfo>> NotifyDeviceWithUploading(string filePath, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var getGenerateUploadNotificationParametersResult = await CertificatesUtils.GenerateUploadNotificationParameters(filePath, cancellationToken).ConfigureAwait(false);
                if (getGenerateUploadNotificationParametersResult.IsFailure)
                    return Result.Fail<FileUploadInfo>(getGenerateUploadNotificationParametersResult.Error);
                
                var commandParametersInfoValue = getGenerateUploadNotificationParametersResult.Value;
                var uploadNotificationCommand = _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileManagement, commandParametersInfoValue.CommandParameters.ToBytes(), 0)
                    .ToResult("Invalid command");

                Log.Info("Parsing device ACK to certificate file uploading");
                var getUploadAck = await Link.WriteAsync(uploadNotificationCommand.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(uploadNotificationCommand.Value, AdvancedCommand.ResponseId.FileManagementRequestResponse, cancellationToken))
                    .OnSuccess(response => new UploadParser(response).GetValue())
                    .ConfigureAwait(false);
                
                if (getUploadAck.IsFailure)
                    return Result.Fail<FileUploadInfo>(getUploadAck.Error);
                
                Log.Info("ACK was successfully parsed");
                var uploadInfo = new FileUploadInfo(commandParametersInfoValue.ExpectedDataPackets, commandParametersInfoValue.PayloadChunkSize, getUploadAck.Value);
                return Result.Ok(uploadInfo);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<FileUploadInfo>> NotifyDeviceWithUploadingFile(string filePath, string filePathInDevice, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var getGenerateUploadNotificationParametersResult = await UploadFileUtils.GenerateUploadNotificationParameters(filePath, filePathInDevice, cancellationToken).ConfigureAwait(false);
                if (getGenerateUploadNotificationParametersResult.IsFailure)
                    return Result.Fail<FileUploadInfo>(getGenerateUploadNotificationParametersResult.Error);
                
                var commandParametersInfoValue = getGenerateUploadNotificationParametersResult.Value;
                var uploadNotificationCommand = _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileManagement, commandParametersInfoValue.CommandParameters.ToBytes(), 0)
                    .ToResult("Invalid command");

                Log.Info("Parsing device ACK to file uploading");
                var getUploadAck = await Link.WriteAsync(uploadNotificationCommand.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(uploadNotificationCommand.Value, AdvancedCommand.ResponseId.FileManagementRequestResponse, cancellationToken))
                    .OnSuccess(response => new UploadParser(response).GetValue())
                    .ConfigureAwait(false);
                
                if (getUploadAck.IsFailure)
                    return Result.Fail<FileUploadInfo>(getUploadAck.Error);
                
                Log.Info("ACK was successfully parsed");
                var uploadInfo = new FileUploadInfo(commandParametersInfoValue.ExpectedDataPackets, commandParametersInfoValue.PayloadChunkSize, getUploadAck.Value);
                return Result.Ok(uploadInfo);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<DeviceFileInfo>> RequestFileInfo(string filePath, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var fileManagement = new FileManagement(FileManagementCommand.FileInfo, new FileManagementParameter(FileManagementRequestParameter.RequestingPath, FileManagementParameterValue<string>.Create(filePath)));
                var requestFileInfoCommand = _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileManagement, fileManagement.ToBytes(), 0)
                    .ToResult("Invalid command");
                
                Log.Info("Parsing device ACK to file uploading");
                var getFileInfoAck = await Link.WriteAsync(requestFileInfoCommand.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(requestFileInfoCommand.Value, AdvancedCommand.ResponseId.FileManagementRequestResponse, cancellationToken))
                    .OnSuccess(response => new FileInfoParser(response).GetValue())
                    .ConfigureAwait(false);
                
                if (getFileInfoAck.IsFailure)
                    return Result.Fail<DeviceFileInfo>(getFileInfoAck.Error);

                return Result.Ok(getFileInfoAck.Value);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result> HandleFileDataSending(byte[] fileBytes, FileUploadInfo uploadInfo, CancellationToken cancellationToken)
        {
            var offset = 0;
            int packetsBeforeAck = uploadInfo.NumberOfPacketsBeforeAck;
            var packetNumber = 1;
            while (packetNumber <= uploadInfo.ExpectedDataPackets)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return Result.Fail("File uploading was cancelled");
                }

                var networkOrderPacketNumber = System.Net.IPAddress.HostToNetworkOrder(packetNumber);
                Messenger.Instance.Send(new CertificateUploadingChunkEventArgs(packetNumber, (int) uploadInfo.ExpectedDataPackets));

                if (packetNumber != uploadInfo.ExpectedDataPackets && packetNumber != packetsBeforeAck)
                {
                    var count = DetermineBytesToTake(fileBytes.Length, offset, uploadInfo.PayloadChunkSize);
                    var toSend = fileBytes.Skip(offset).Take(count).ToArray();
                    var sendResult = await SendPacketToDevice(networkOrderPacketNumber, toSend, cancellationToken).ConfigureAwait(false);
                    if (sendResult.IsFailure)
                        return sendResult;
                }
                else
                {
                    var ackResult = await HandleUploadingAck(fileBytes, uploadInfo, networkOrderPacketNumber, offset, cancellationToken).ConfigureAwait(false);
                    if (ackResult.IsFailure)
                    {
                        return ackResult;
                    }
                }

                if (packetNumber == packetsBeforeAck)
                    packetsBeforeAck += uploadInfo.NumberOfPacketsBeforeAck;

                offset += uploadInfo.PayloadChunkSize;
                packetNumber++;
            }

            return Result.Ok();
        }

        private static int DetermineBytesToTake(int dataLength, int currentOffset, int chunkSize)
        {
            var remainingBytes = dataLength - currentOffset;

            if (remainingBytes <= chunkSize)
                return remainingBytes;

            return chunkSize;
        }

        private async Task<Result> HandleUploadingAck(byte[] fileBytes, FileUploadInfo uploadInfo, int packetNumber, int offset, CancellationToken cancellationToken)
        {
            Log.Info("Handling uploading ACK from device");
            
            var count = DetermineBytesToTake(fileBytes.Length, offset, uploadInfo.PayloadChunkSize);
            var bytes = new byte[count];
            Array.Copy(fileBytes, offset, bytes, 0, count);
            
            var ackResult = await SendPacketToDevice(packetNumber, bytes, cancellationToken, true).ConfigureAwait(false);
            if (ackResult.IsFailure)
                return Result.Fail(ackResult.Error);

            var ackValue = ackResult.Value;
            switch (ackValue.ReturnCode)
            {
                case 0x00:
                    return Result.Ok();

                case 0x01:
                    return Result.Ok();

                case 0x02:
                    var retryResult = await ResendRequestedPacket(fileBytes, uploadInfo.PayloadChunkSize, ackValue.PacketNumberToResend, cancellationToken).ConfigureAwait(false);
                    return retryResult.IsSuccess ? Result.Ok() : Result.Fail(retryResult.Error);
                
                case 0x03:
                    return Result.Fail("Device returned DATA_ERROR as file data ACK/NACK. Uploading is finished, however, unsuccessfully");
                
                default:
                    return Result.Fail($"Device returned unexpected code as file data ACK/NACK. Code number: {ackValue.ReturnCode}");
            }
        }

        private async Task<Result<FileDataAckNackInfo>> SendPacketToDevice(int currentPacket, byte[] data, CancellationToken cancellationToken, bool expectingAck = false)
        {
            var packetNumberBytes = BitConverter.GetBytes(currentPacket);
            var toSend = new byte[packetNumberBytes.Length + data.Length];
            Buffer.BlockCopy(packetNumberBytes, 0, toSend, 0, packetNumberBytes.Length);
            Buffer.BlockCopy(data, 0, toSend, packetNumberBytes.Length, data.Length);

            if (expectingAck)
            {
                return await ExecuteAdvancedCommandWithResponse(AdvancedCommand.CommandId.FileDataPacket, toSend, cancellationToken)
                    .OnSuccess(advancedResponse => new FileDataAckNackPacketParser(advancedResponse).GetValue()).ConfigureAwait(false);
            }

            var result = await ExecuteAdvancedCommandWithoutReading(AdvancedCommand.CommandId.FileDataPacket, toSend, cancellationToken).ConfigureAwait(false);
            return result.IsSuccess 
                ? Result.Ok(new FileDataAckNackInfo(default, default)) 
                : Result.Fail<FileDataAckNackInfo>(result.Error);
        }

        private Task<Result<FileDataAckNackInfo>> ResendRequestedPacket(byte[] fileBytes, int chunkSize, int packetId, CancellationToken cancellationToken)
        {
            Log.Info($"Resending packet number {packetId}");
            
            var offset = chunkSize * (packetId - 1);
            var count = DetermineBytesToTake(fileBytes.Length, offset, chunkSize);
            var bytes = new byte[count];
            Array.Copy(fileBytes, offset, bytes, 0, count);

            return SendPacketToDevice(System.Net.IPAddress.HostToNetworkOrder(packetId), bytes, cancellationToken);
        }

        public async Task<Result<DownloadItem>> DownloadFileFromPath(string filePath, CancellationToken cancellationToken, bool shouldReceiveAdditionalResponses = false)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            var fileManagement = new FileManagement(FileManagementCommand.DownloadFile, new FileManagementParameter(FileManagementRequestParameter.RequestingPath, FileManagementParameterValue<string>.Create(filePath)));
            try
            {
                var createdCommand = _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileManagement, fileManagement.ToBytes(), (int) TimeSpan.FromMinutes(4).TotalMilliseconds)
                    .ToResult("Invalid command");
                
                if (createdCommand.IsFailure)
                    return Result.Fail<DownloadItem>(createdCommand.Error);

                var downloadCommand = createdCommand.Value;
                var getDownloadItemResult = await GetDownloadItem(downloadCommand, cancellationToken, shouldReceiveAdditionalResponses).ConfigureAwait(false);
                if (getDownloadItemResult.IsFailure)
                    return Result.Fail<DownloadItem>(getDownloadItemResult.Error);
                
                var downloadItem = getDownloadItemResult.Value;
                Log.Info($"Waiting for {downloadItem.ExpectedChunkCount} chunks");
                for (var i = 0; i < downloadItem.ExpectedChunkCount; i++)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return Result.Fail<DownloadItem>("Capture dump canceled");
                    }
                    
                    Messenger.Instance.Send(new CaptureChunkEventArgs(i + 1, (int) downloadItem.ExpectedChunkCount));
                    
                    Log.DebugFormat($"Reading chunk: {i}");
                    var chunkResult = await AdvancedReadInternal(downloadCommand, AdvancedCommand.ResponseId.FileDownloadChunk, cancellationToken)
                        .OnSuccess(response => new FileDownloadChunkParser(response).GetValue())
                        .ConfigureAwait(false);
                    if (chunkResult.IsSuccess)
                        downloadItem.AddChunck(chunkResult.Value);
                }
                
                return Result.Ok(downloadItem);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task<Result<DownloadItem>> GetDownloadItem(Commands.AdvancedCommands.AdvancedCommand downloadCommand, CancellationToken cancellationToken, bool shouldReceiveAdditionalResponses)
        {
            if (!shouldReceiveAdditionalResponses)
            {
                return await Link.WriteAsync(downloadCommand, cancellationToken)
                .OnSuccess(() => AdvancedReadInternal(downloadCommand, AdvancedCommand.ResponseId.FileManagementRequestResponse, cancellationToken))
                .OnSuccess(response => new FileDownloadAckParser(response).GetValue())
                .ConfigureAwait(false);
            }
            
            var getAdditionalResponses = await GetAdditionalResponses(downloadCommand, AdvancedCommand.ResponseId.FileManagementRequestResponse, cancellationToken).ConfigureAwait(false);
            if (getAdditionalResponses.IsFailure)
                return Result.Fail<DownloadItem>(getAdditionalResponses.Error);
                
            var additionalResponses = getAdditionalResponses.Value;
            if (additionalResponses == null || additionalResponses.Count != 1)
                return Result.Fail<DownloadItem>("Additional responses to download command are either null or there are more of those than exepcted");

            return new FileDownloadAckParser(additionalResponses[0]).GetValue();
        }

        public async Task<Result> SendDownloadCompletedAck(bool isSuccess, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileDownloadCompleted, new[] { isSuccess ? (byte)0x00 : (byte)0x03 }, 0)
                    .ToTaskResult("Invalid command")
                    .OnSuccess(command => Link.WriteAsync(command, cancellationToken)).ConfigureAwait(false);
                
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result> DeleteFilesFromDevice(string path, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                var requestingFileDeletion = new FileManagement(FileManagementCommand.RemoveFile, new FileManagementParameter(FileManagementRequestParameter.RequestingPath, FileManagementParameterValue<string>.Create(path)));
                var deleteCommand = _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileManagement, requestingFileDeletion.ToBytes(), 0)
                    .ToResult("InvalidCommand");

                Log.Info("Parsing ACK to delete request");
                var result = await Link.WriteAsync(deleteCommand.Value, cancellationToken)
                    .OnSuccess(() => AdvancedReadInternal(deleteCommand.Value, AdvancedCommand.ResponseId.FileManagementRequestResponse, cancellationToken))
                    .OnSuccess(response => new FileDeleteAckParser(response).GetValue()).ConfigureAwait(false);
                
                if (result.IsFailure)
                    return Result.Fail(result.Error);
                
                return Result.Ok();
            }
            finally
            {
                _semaphore.Release();
            }
        }
        
        public async Task<Result<DownloadChunk>> RequestMissingChunk(int missingChunk, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                Log.DebugFormat($"Repeating chunk: {missingChunk}");
                var bytes = new byte[5];
                bytes[0] = 0x02;
                Buffer.BlockCopy(EndianBitConverter.GetBytes(missingChunk), 0, bytes, 1, 4);

                return await _commandFactory.CreateCommand(AdvancedCommand.CommandId.FileDownloadCompleted, bytes, SerialPortReadRecordsTimeout)
                    .ToTaskResult("Invalid command")
                    .OnSuccess(command => Link.WriteAsync(command, cancellationToken)
                        .OnSuccess(() => AdvancedReadInternal(command, AdvancedCommand.ResponseId.FileDownloadChunk, cancellationToken)
                            .OnSuccess(response => new FileDownloadChunkParser(response).GetValue())))
                    .ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task<Result<List<AdvancedResponse>>> GetAdditionalResponses(Commands.AdvancedCommands.AdvancedCommand command, AdvancedCommand.ResponseId expectedResponseId, CancellationToken cancellationToken)
        {
            var additionalResponsesCount = await Link.WriteAsync(command, cancellationToken)
                .OnSuccess(() => AdvancedReadInternal(command, expectedResponseId, cancellationToken))
                .OnSuccess(x => x.ToAdditionalResponsesCount(expectedResponseId))
                .ConfigureAwait(false);

            if (additionalResponsesCount.IsFailure)
            {
                return Result.Fail<List<AdvancedResponse>>(additionalResponsesCount.Error);
            }

            var count = additionalResponsesCount.Value;
            var responses = new List<AdvancedResponse>(count);
            Log.DebugFormat($"Expected packets: {count}");
            for (var i = 0; i < count; i++)
            {
                var currentResponseResult = await AdvancedReadInternal(command, cancellationToken).ConfigureAwait(false);
                if (currentResponseResult.IsSuccess)
                    responses.Add(currentResponseResult.Value);
            }
            return Result.Ok(responses);
        }
        
        public void UpdateProtocolVersion(System.Version protocolVersion)
        {
            _commandFactory.UpdateProtocolVersion(protocolVersion);
        }

        public void UpdateStatusProtocolFeatures(StatusProtocolFeatures statusProtocolFeatures)
        {
            _commandFactory.UpdateStatusProtocolFeatures(statusProtocolFeatures);
        }

        public async Task<Result> Reboot(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                return await Link.WriteAsync(RebootCommand.Default, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Result<ICollection<ulong>>> GetLogInIds(CancellationToken cancellationToken)
        {
            var maybeCommand = _commandFactory.CreateCommand(AdvancedCommand.CommandId.RequestLoginListIds, 0);
            if (maybeCommand.HasNoValue)
            {
                return Result.Fail<ICollection<ulong>>("Error creating RequestLoginListIds command.");
            }

            var command = maybeCommand.Value;
            await Link.WriteAsync(command, cancellationToken);
            var result = await AdvancedReadInternal(command, AdvancedCommand.ResponseId.LoginListIds, cancellationToken);
            if (result.IsFailure)
            {
                return Result.Fail<ICollection<ulong>>("Error creating RequestLoginListIds command.");
            }

            return LogInListResponseHandler.HandleResponse(result.Value);
        }
        
        internal static Result<List<ResponseValue>> ParseDiscoverBleResponse(AdvancedResponse response)
        {
            return Result.Ok(BleDiscoverResponse.GetValues(response));
        }
        
        internal static Maybe<DeviceInfo> GetInfoValues(Response response)
        {
            return response.ToResult()
                .OnSuccess(responseDefault => InfoResponse.GetResponseValues(responseDefault));
        }

        internal static Maybe<List<ResponseValue>> GetConfigurationValues(Response response)
        {
            return response.ToResult()
                .Ensure(responseDefault => responseDefault != null, "Corrupted response")
                .OnSuccess(responseDefault => ReadConfigurationResponse.GetResponseValues(responseDefault));
        }
    }
}
