// Stands in for the tracker device: its file system over the FileManagement and FileDataPacket frames. A FileManagement request is [command] {[u16 parameter id][u8 type][value]}*; the answers are items of the same
// shape at the places the client's parsers read them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SerialPortWrapper;
using UI.Core.Helpers.Enums.FileManagement;
using ResponseId = UI.Core.Helpers.Enums.AdvancedCommand.ResponseId;

namespace DeviceStandIn
{
    internal sealed class FileSystemProtocol
    {
        // Answer item ids.
        private const ushort AnswerTypeItem = 1;
        private const ushort ReturnCodeItem = 2;
        private const ushort FramesBeforeAckItem = 3;
        private const ushort PacketCountItem = 4;
        private const ushort ChunkSizeItem = 5;
        private const ushort FileCrcItem = 6;
        private const ushort FileSizeItem = 7;
        private const ushort TimeStampItem = 7;
        private const ushort ItemCountItem = 8;
        private const ushort ItemNameItem = 9;
        private const ushort RootDirectoryItem = 11;
        private const ushort FileInfoSizeItem = 12;

        // Return codes.
        private const byte Done = 0;
        private const byte AlreadyExists = 2;
        private const byte NotFound = 3;
        private const byte WrongPath = 4;
        private const byte WrongParameters = 5;
        private const byte NoSpace = 6;

        // Download parameter value that asks for the list of dump files (the others name a certificate).
        private const byte DumpList = 1;

        // FileDataAckNack codes.
        private const byte PacketsReceived = 0;
        private const byte FileReceived = 1;
        private const byte DataError = 3;

        private readonly DeviceState _state;
        private readonly DeviceSession _session;
        private UploadSession _upload;

        public FileSystemProtocol(DeviceState state, DeviceSession session)
        {
            _state = state;
            _session = session;
        }

        public void Request(byte[] request, byte[] payload)
        {
            var command = (FileManagementCommand)payload[0];
            var parameters = ReadParameters(payload);
            parameters.TryGetValue(FileManagementRequestParameter.RequestingPath, out var pathBytes);
            var path = pathBytes == null ? null : Encoding.ASCII.GetString(pathBytes);
            switch (command)
            {
                case FileManagementCommand.RemoveFile:
                    Remove(request, path);
                    break;
                case FileManagementCommand.UploadFile:
                    StartUpload(request, path, parameters);
                    break;
                case FileManagementCommand.DownloadFile:
                    if (parameters.TryGetValue(FileManagementRequestParameter.Download, out var download))
                    {
                        DownloadByValue(request, download[0]);
                    }
                    else
                    {
                        DownloadByPath(request, path);
                    }

                    break;
                case FileManagementCommand.FileInfo:
                    Info(request, path);
                    break;
            }
        }

        // Values without their type byte (and without the length byte of strings).
        private static Dictionary<FileManagementRequestParameter, byte[]> ReadParameters(byte[] payload)
        {
            var parameters = new Dictionary<FileManagementRequestParameter, byte[]>();
            var i = 1;
            while (i + 3 <= payload.Length)
            {
                var id = (FileManagementRequestParameter)EndianBitConverter.ToInt16(payload, i);
                var type = payload[i + 2];
                i += 3;
                int size;
                if (type == 0x10)
                {
                    size = payload[i++];
                }
                else if (type <= 0x01)
                {
                    size = 1;
                }
                else if (type <= 0x03)
                {
                    size = 2;
                }
                else if (type == 0x04 || type == 0x05 || type == 0x08)
                {
                    size = 4;
                }
                else if (type <= 0x09)
                {
                    size = 8;
                }
                else
                {
                    break;
                }

                parameters[id] = payload.Skip(i).Take(size).ToArray();
                i += size;
            }

            return parameters;
        }

        private static ulong? Number(Dictionary<FileManagementRequestParameter, byte[]> parameters, FileManagementRequestParameter id)
        {
            if (!parameters.TryGetValue(id, out var bytes))
            {
                return null;
            }

            return bytes.Aggregate(0UL, (number, b) => number << 8 | b);
        }

        private static ByteWriter Answer(FileManagementCommand command, byte returnCode)
        {
            return new ByteWriter()
                .Item(AnswerTypeItem, 0x00, new[] { (byte)command })
                .Item(ReturnCodeItem, 0x00, new[] { returnCode });
        }

        private void Send(byte[] request, ByteWriter answer)
        {
            _session.SendFrame(request, ResponseId.FileManagementRequestResponse, answer.ToArray());
        }

        private void Remove(byte[] request, string path)
        {
            var removed = path != null && _state.Files.Remove(path);
            Send(request, Answer(FileManagementCommand.RemoveFile, removed ? Done : NotFound));
        }

        private void Info(byte[] request, string path)
        {
            if (path == null || !_state.Files.TryGetValue(path, out var file))
            {
                Send(request, Answer(FileManagementCommand.FileInfo, NotFound));
                return;
            }

            Send(request, Answer(FileManagementCommand.FileInfo, Done)
                .Item(TimeStampItem, 0x04, EndianBitConverter.GetBytes(file.TimeStamp))
                .Item(FileInfoSizeItem, 0x04, EndianBitConverter.GetBytes(file.Content.Length)));
        }

        // The dump list comes as Ack 1 and one answer; a certificate as one answer naming its path (return code 3 when
        // the device has none); no chunks follow either.
        private void DownloadByValue(byte[] request, byte value)
        {
            if (value == DumpList)
            {
                _session.SendAck(request, 1);
                Send(request, DumpFiles());
                return;
            }

            if (!_state.CertificatePaths.TryGetValue((FileManagementRequestParameterDownloadValue)value, out var path))
            {
                Send(request, Answer(FileManagementCommand.DownloadFile, WrongParameters));
                return;
            }

            if (!_state.Files.ContainsKey(path))
            {
                Send(request, Answer(FileManagementCommand.DownloadFile, NotFound));
                return;
            }

            Send(request, Answer(FileManagementCommand.DownloadFile, Done).TextItem(ItemNameItem, path));
        }

        private ByteWriter DumpFiles()
        {
            var names = _state.Files.Keys
                .Where(x => x.StartsWith(_state.DumpDirectory, StringComparison.Ordinal))
                .Select(x => x.Substring(_state.DumpDirectory.Length))
                .OrderBy(x => x, StringComparer.Ordinal)
                .ToList();
            var answer = Answer(FileManagementCommand.DownloadFile, Done)
                .TextItem(RootDirectoryItem, _state.DumpDirectory)
                .Item(ItemCountItem, 0x03, EndianBitConverter.GetBytes((ushort)names.Count));
            foreach (var name in names)
            {
                answer.TextItem(ItemNameItem, name);
            }

            return answer;
        }

        // One answer (packets, chunk size, file CRC, file size), then every chunk [u32 chunk number][data].
        private void DownloadByPath(byte[] request, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                Send(request, Answer(FileManagementCommand.DownloadFile, WrongPath));
                return;
            }

            if (!_state.Files.TryGetValue(path, out var file))
            {
                Send(request, Answer(FileManagementCommand.DownloadFile, NotFound));
                return;
            }

            var chunks = (file.Content.Length + _state.ChunkSize - 1) / _state.ChunkSize;
            Send(request, Answer(FileManagementCommand.DownloadFile, Done)
                .Item(PacketCountItem, 0x05, EndianBitConverter.GetBytes((uint)chunks))
                .Item(ChunkSizeItem, 0x03, EndianBitConverter.GetBytes(_state.ChunkSize))
                .Item(FileCrcItem, 0x03, EndianBitConverter.GetBytes(Crc16.ComputeChecksum(file.Content)))
                .Item(FileSizeItem, 0x05, EndianBitConverter.GetBytes((uint)file.Content.Length)));
            for (var chunk = 1; chunk <= chunks; chunk++)
            {
                var data = file.Content.Skip((chunk - 1) * _state.ChunkSize).Take(_state.ChunkSize).ToArray();
                _session.SendFrame(request, ResponseId.FileDownloadChunk, EndianBitConverter.GetBytes((uint)chunk).Concat(data).ToArray());
            }
        }

        // The target is a path or a certificate (the Upload value numbers them as the Download value does); the number of packets is needed, size and CRC are checked
        // when given. Answers the number of packets the device takes before each acknowledgement.
        private void StartUpload(byte[] request, string path, Dictionary<FileManagementRequestParameter, byte[]> parameters)
        {
            if (path == null && parameters.TryGetValue(FileManagementRequestParameter.Upload, out var upload))
            {
                _state.CertificatePaths.TryGetValue((FileManagementRequestParameterDownloadValue)upload[0], out path);
            }

            var packets = Number(parameters, FileManagementRequestParameter.NumberOfPackets);
            var size = Number(parameters, FileManagementRequestParameter.FileSize);
            var crc = Number(parameters, FileManagementRequestParameter.FileCrc);
            byte returnCode;
            if (string.IsNullOrEmpty(path) || packets == null)
            {
                returnCode = WrongParameters;
            }
            else if (_state.Files.ContainsKey(path))
            {
                returnCode = AlreadyExists;
            }
            else if ((long?)size > _state.FreeSpace)
            {
                returnCode = NoSpace;
            }
            else
            {
                returnCode = Done;
            }

            var answer = Answer(FileManagementCommand.UploadFile, returnCode);
            if (returnCode == Done)
            {
                _upload = new UploadSession(path, (uint)packets, (uint?)size, (ushort?)crc);
                answer.Item(FramesBeforeAckItem, 0x00, new[] { _state.UploadFramesBeforeAck });
            }

            Send(request, answer);
        }

        // [i32 packet number][data], taken in order. Every n-th packet is acknowledged as received; the last one as the
        // stored file, or as a data error when the file's size or CRC is not the announced one.
        public void DataPacket(byte[] request, byte[] payload)
        {
            if (_upload == null)
            {
                return;
            }

            var number = EndianBitConverter.ToInt32(payload, 0);
            _upload.Content.AddRange(payload.Skip(4));
            if (number == _upload.ExpectedPackets)
            {
                SendAckNack(request, StoreUpload() ? FileReceived : DataError, number);
            }
            else if (number % _state.UploadFramesBeforeAck == 0)
            {
                SendAckNack(request, PacketsReceived, number);
            }
        }

        private bool StoreUpload()
        {
            var content = _upload.Content.ToArray();
            var valid = (_upload.FileSize == null || _upload.FileSize == content.Length)
                && (_upload.FileCrc == null || _upload.FileCrc == Crc16.ComputeChecksum(content));
            if (valid)
            {
                _state.Files[_upload.Path] = new DeviceFile(content, DeviceState.Now());
                _state.FreeSpace -= content.Length;
            }

            _upload = null;
            return valid;
        }

        private void SendAckNack(byte[] request, byte code, int packet)
        {
            _session.SendFrame(request, ResponseId.FileDataAckNack, new[] { code }.Concat(EndianBitConverter.GetBytes(packet)).ToArray());
        }
    }
}
