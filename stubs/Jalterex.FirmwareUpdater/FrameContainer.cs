// Stands in for the maker's Jalterex.FirmwareUpdater.FrameContainer: a firmware image and what it is for.
using System;
using System.Collections.Generic;

namespace Jalterex.FirmwareUpdater
{
    public sealed class FrameContainer
    {
        public FrameContainer(Version version, string deviceId, int specId, ArraySegment<byte> image, IReadOnlyList<string> devices, IReadOnlyList<Version> firmwares, IReadOnlyDictionary<string, string> properties, IReadOnlyList<ArraySegment<byte>> frames)
        {
            Version = version;
            DeviceId = deviceId;
            SpecId = specId;
            Image = image;
            Devices = devices;
            Firmwares = firmwares;
            Properties = properties;
            Frames = frames;
        }

        /// <summary>
        /// Firmware version of the image.
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// Hardware version the image is for.
        /// </summary>
        public string DeviceId { get; }

        public int SpecId { get; }

        public ArraySegment<byte> Image { get; }

        /// <summary>
        /// Other hardware versions the image is for.
        /// </summary>
        public IReadOnlyList<string> Devices { get; }

        /// <summary>
        /// Device firmware versions the image may be installed over; none means any.
        /// </summary>
        public IReadOnlyList<Version> Firmwares { get; }

        /// <summary>
        /// The header of the image file.
        /// </summary>
        public IReadOnlyDictionary<string, string> Properties { get; }

        /// <summary>
        /// The image in the frames the device's boot loader takes.
        /// </summary>
        public IReadOnlyList<ArraySegment<byte>> Frames { get; }
    }
}
