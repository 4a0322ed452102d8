// Stands in for the tracker device: its binary ("advanced") commands. A request is
// [4 protocol id][4 request id][2 command id][2 payload length][payload][2 CRC]; every answer frame echoes the request's
// protocol id and request id. "Ack + N" answers first send an Ack frame whose payload is the number of frames that follow.
using System;
using System.Collections.Generic;
using System.Linq;
using SerialPortWrapper;
using UI.Core.Helpers.Enums;
using CommandId = UI.Core.Helpers.Enums.AdvancedCommand.CommandId;
using ResponseId = UI.Core.Helpers.Enums.AdvancedCommand.ResponseId;

namespace DeviceStandIn
{
    internal sealed class BinaryProtocol
    {
        private const int SamplesPerSecond = 25;

        private static readonly Dictionary<CommandId, ResponseId> StatusAnswers = new Dictionary<CommandId, ResponseId>
        {
            [CommandId.GetStatusData] = ResponseId.StatusData,
            [CommandId.RequestIoInfo] = ResponseId.IoInfoResponse,
            [CommandId.RequestObdInfo] = ResponseId.ObdInfo,
            [CommandId.RequestLvcanInfo] = ResponseId.LvcanInfo
        };

        private static readonly Dictionary<CommandId, (uint Counter, ResponseId Answer)> CounterResets = new Dictionary<CommandId, (uint, ResponseId)>
        {
            [CommandId.ClearTotalSentSentRecvBytes] = (DeviceState.SentDataCounterId, ResponseId.ResetSentDataAck),
            [CommandId.ClearTotalSentRecvRecvBytes] = (DeviceState.ReceivedDataCounterId, ResponseId.ResetReceivedDataAck),
            [CommandId.ClearTotalSentSmsCount] = (DeviceState.SentSmsCounterId, ResponseId.ResetSentSmsAck),
            [CommandId.ClearTotalRecvSmsCount] = (DeviceState.ReceivedSmsCounterId, ResponseId.ResetReceivedSmsAck)
        };

        private readonly DeviceState _state;
        private readonly DeviceSession _session;
        private readonly FileSystemProtocol _files;

        // Records sent since the last count request or delete.
        private int _recordsSent;

        public BinaryProtocol(DeviceState state, DeviceSession session)
        {
            _state = state;
            _session = session;
            _files = new FileSystemProtocol(state, session);
        }

        public void Handle(byte[] frame)
        {
            var body = frame.Skip(DeviceSession.ProtocolId.Length).Take(frame.Length - DeviceSession.ProtocolId.Length - 2).ToArray();
            if (Crc16.ComputeChecksum(body) != EndianBitConverter.ToUInt16(frame, frame.Length - 2))
            {
                return;
            }

            var command = (CommandId)EndianBitConverter.ToUInt16(frame, 8);
            var payload = frame.Skip(12).Take(frame.Length - 14).ToArray();
            if (StatusAnswers.TryGetValue(command, out var statusAnswer))
            {
                SendStatus(frame, statusAnswer, _state.StatusGroups[command], false);
                return;
            }

            if (CounterResets.TryGetValue(command, out var reset))
            {
                _state.Counter(reset.Counter).Value = new byte[4];
                _session.SendFrame(frame, reset.Answer, new byte[] { 1 });
                return;
            }

            switch (command)
            {
                case CommandId.GetExtendedStatusData:
                    var group = payload.Length > 0 && _state.ExtendedStatusGroups.TryGetValue(payload[0], out var values) ? values : new List<StatusValue>();
                    SendStatus(frame, ResponseId.ExtendedStatusData, group, true);
                    break;
                case CommandId.RequestAvlDataRecordsCount:
                    _recordsSent = 0;
                    _session.SendAck(frame, 1);
                    _session.SendFrame(frame, ResponseId.AvlDataRecordsCount, EndianBitConverter.GetBytes((long)_state.Records.Count));
                    break;
                case CommandId.RequestAvlDataRecords:
                    SendNextRecord(frame);
                    break;
                case CommandId.DeleteAvlDataRecords:
                    _state.Records.RemoveRange(0, _recordsSent);
                    _session.SendAck(frame, _recordsSent);
                    _recordsSent = 0;
                    break;
                case CommandId.RequestLlsFuelIds:
                    _session.SendFrame(frame, ResponseId.LlsFuelIds, Ids(_state.FuelSensorIds));
                    break;
                case CommandId.RequestDallasTemperatureIds:
                    _session.SendFrame(frame, ResponseId.DallasTemperatureIds, Ids(_state.TemperatureSensorIds));
                    break;
                case CommandId.RequestLoginListIds:
                    _session.SendFrame(frame, ResponseId.LoginListIds, Ids(_state.LoginIds));
                    break;
                case CommandId.FormatMmcMicrosdCard:
                    FormatSdCard(frame);
                    break;
                case CommandId.DoutControl:
                    SetDigitalOutput(frame, payload);
                    break;
                case CommandId.DiscoverBleDevices:
                    SendBleDevices(frame);
                    break;
                case CommandId.GetBleServices:
                    SendBleServices(frame, payload);
                    break;
                case CommandId.RequestAccelerationCapture:
                    StartAccCapture(frame, payload);
                    break;
                case CommandId.StopAccelerationCapture:
                    _state.AccCapturing = false;
                    _session.SendFrame(frame, ResponseId.StopReadAcc, new byte[] { 1 });
                    break;
                case CommandId.UploadAccelerationData:
                    SendAccSamples(frame);
                    break;
                case CommandId.FileManagement:
                    _files.Request(frame, payload);
                    break;
                case CommandId.FileDataPacket:
                    _files.DataPacket(frame, payload);
                    break;
            }
        }

        // Values packed into frames of at most MaxFramePayload bytes, each frame starting with its index.
        private void SendStatus(byte[] request, ResponseId answer, List<StatusValue> values, bool extended)
        {
            var frames = new List<ByteWriter>();
            foreach (var bytes in values.Select(x => x.ToBytes(extended)))
            {
                if (frames.Count == 0 || frames.Last().Length + bytes.Length > _state.MaxFramePayload)
                {
                    frames.Add(new ByteWriter().Add((byte)frames.Count));
                }

                frames.Last().Add(bytes);
            }

            _session.SendAck(request, frames.Count);
            foreach (var frame in frames)
            {
                _session.SendFrame(request, answer, frame.ToArray());
            }
        }

        // Progress (corrupted, valid records left), then Ack 1 and the record; Ack 0 when every record was sent.
        private void SendNextRecord(byte[] request)
        {
            if (_recordsSent >= _state.Records.Count)
            {
                _session.SendAck(request, 0);
                return;
            }

            var left = _state.Records.Count - _recordsSent;
            _session.SendFrame(request, ResponseId.RecordsCount, new ByteWriter().Add(EndianBitConverter.GetBytes((short)0)).Add(EndianBitConverter.GetBytes((short)left)).ToArray());
            _session.SendAck(request, 1);
            _session.SendFrame(request, ResponseId.AvlDataRecord, _state.Records[_recordsSent++]);
        }

        // Eight bytes per id.
        private static byte[] Ids(List<ulong> ids)
        {
            return ids.SelectMany(x => EndianBitConverter.GetBytes(x)).ToArray();
        }

        // Removes every file on the SD card; answers 1.
        private void FormatSdCard(byte[] request)
        {
            foreach (var path in _state.Files.Keys.Where(x => x.StartsWith(_state.SdCardDirectory, StringComparison.Ordinal)).ToList())
            {
                _state.Files.Remove(path);
            }

            _session.SendFrame(request, ResponseId.FormatSdAck, new byte[] { 1 });
        }

        // [output id][1 on / 0 off]: answers [output id][state], state 0xFF for an output the device does not have.
        private void SetDigitalOutput(byte[] request, byte[] payload)
        {
            int id = payload[0];
            var known = _state.DigitalOutputs.ContainsKey(id);
            if (known)
            {
                _state.DigitalOutputs[id] = payload[1] != 0;
            }

            _session.SendFrame(request, ResponseId.ToggleDout, new[] { (byte)id, known ? payload[1] : (byte)0xFF });
        }

        // One frame per device: [index][1: MAC][2: name][3: RSSI].
        private void SendBleDevices(byte[] request)
        {
            _session.SendAck(request, _state.BleDevices.Count);
            for (var i = 0; i < _state.BleDevices.Count; i++)
            {
                var device = _state.BleDevices[i];
                var payload = new ByteWriter()
                    .Add((byte)i)
                    .Item(1, 0x12, device.Address)
                    .TextItem(2, device.Name)
                    .Item(3, 0x01, new[] { (byte)device.Rssi });
                _session.SendFrame(request, ResponseId.ScanBtBleDevicesResponse, payload.ToArray());
            }
        }

        // The payload is the device's MAC; one frame per service: [u16 index][1: service UUID].
        private void SendBleServices(byte[] request, byte[] address)
        {
            var device = _state.BleDevices.FirstOrDefault(x => x.Address.SequenceEqual(address));
            var services = device?.Services ?? new List<string>();
            _session.SendAck(request, services.Count);
            for (var i = 0; i < services.Count; i++)
            {
                var payload = new ByteWriter()
                    .Add(EndianBitConverter.GetBytes((ushort)i))
                    .TextItem(1, services[i]);
                _session.SendFrame(request, ResponseId.ConnectToBtBleDevice, payload.ToArray());
            }
        }

        // [seconds]: captures that many seconds at once; answers 1, or 0 when it has no memory for that long.
        private void StartAccCapture(byte[] request, byte[] payload)
        {
            int seconds = payload[0];
            var allocated = seconds > 0 && seconds <= _state.AccMaxSeconds;
            if (allocated)
            {
                _state.AccCapturing = true;
                _state.AccSamples.Clear();
                var start = (uint)DeviceState.Now();
                for (var i = 0; i < seconds * SamplesPerSecond; i++)
                {
                    _state.AccSamples.Add(new AccSample(start + (uint)(i / SamplesPerSecond), (short)(i % 50 - 25), (short)(i % 20), (short)(1000 - i % 10)));
                }
            }

            _session.SendFrame(request, ResponseId.StartReadAcc, new[] { (byte)(allocated ? 1 : 0) });
        }

        // One frame per second of samples: [u32 time][x, y, z as i16] * samples.
        private void SendAccSamples(byte[] request)
        {
            var seconds = _state.AccSamples.GroupBy(x => x.Time).ToList();
            _session.SendAck(request, seconds.Count);
            foreach (var second in seconds)
            {
                var payload = new ByteWriter().Add(EndianBitConverter.GetBytes(second.Key));
                foreach (var sample in second)
                {
                    payload.Add(EndianBitConverter.GetBytes(sample.X)).Add(EndianBitConverter.GetBytes(sample.Y)).Add(EndianBitConverter.GetBytes(sample.Z));
                }

                _session.SendFrame(request, ResponseId.GetAccResult, payload.ToArray());
            }
        }
    }
}
