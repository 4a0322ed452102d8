// Stands in for the tracker device: a file upload announced by a FileManagement upload request and sent in data packets.
using System.Collections.Generic;

namespace DeviceStandIn
{
    internal sealed class UploadSession
    {
        public UploadSession(string path, uint expectedPackets, uint? fileSize, ushort? fileCrc)
        {
            Path = path;
            ExpectedPackets = expectedPackets;
            FileSize = fileSize;
            FileCrc = fileCrc;
        }

        public string Path { get; }

        public uint ExpectedPackets { get; }

        public uint? FileSize { get; }

        public ushort? FileCrc { get; }

        // The data of the packets received so far, in order.
        public List<byte> Content { get; } = new List<byte>();
    }
}
