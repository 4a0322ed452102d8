// Stands in for the maker's Jalterex.FirmwareUpdater.ContainerLoader: reads a firmware image file.
// The stand-in's image file is a header of "Key=Value" lines (ASCII, each ending in '\n'): Version, DeviceId,
// SpecId, and optionally Devices and Firmwares (comma separated); then an empty line; then the image bytes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Jalterex.FirmwareUpdater
{
    public static class ContainerLoader
    {
        public const int FrameSize = 512;

        private static readonly byte[] HeaderEnd = Encoding.ASCII.GetBytes("\n\n");

        public static FrameContainer FromFile(string path)
        {
            var bytes = File.ReadAllBytes(path);
            var headerLength = SerialPortWrapper.Helpers.IndexOf(bytes, HeaderEnd);

            if (headerLength < 0)
            {
                throw new InvalidDataException($"{path} has no firmware image header.");
            }

            var properties = Encoding.ASCII.GetString(bytes, 0, headerLength)
                .Split('\n')
                .Select(x => x.Split(new[] { '=' }, 2))
                .ToDictionary(x => x[0].Trim(), x => x.Length == 2 ? x[1].Trim() : string.Empty);

            var image = new ArraySegment<byte>(bytes, headerLength + HeaderEnd.Length, bytes.Length - headerLength - HeaderEnd.Length);

            return new FrameContainer(
                Version.Parse(properties["Version"]),
                properties["DeviceId"],
                int.Parse(properties["SpecId"], CultureInfo.InvariantCulture),
                image,
                List(properties, "Devices").ToList(),
                List(properties, "Firmwares").Select(Version.Parse).ToList(),
                properties,
                Frames(image));
        }

        // The image cut into the frames it is sent in.
        public static List<ArraySegment<byte>> Frames(ArraySegment<byte> image)
        {
            var frames = new List<ArraySegment<byte>>();

            for (int offset = 0; offset < image.Count; offset += FrameSize)
            {
                frames.Add(image.Slice(offset, Math.Min(FrameSize, image.Count - offset)));
            }

            return frames;
        }

        private static IEnumerable<string> List(Dictionary<string, string> properties, string key)
        {
            return properties.TryGetValue(key, out var value)
                ? value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim())
                : Enumerable.Empty<string>();
        }
    }
}
