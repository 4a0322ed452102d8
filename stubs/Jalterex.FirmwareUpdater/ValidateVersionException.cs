// Stands in for the maker's Jalterex.FirmwareUpdater.ValidateVersionException: an image refused for a device.
using System;

namespace Jalterex.FirmwareUpdater
{
    public sealed class ValidateVersionException : Exception
    {
        public ValidateVersionException(ValidateVersionError error)
            : base($"Firmware image refused: {error}")
        {
            Error = error;
        }

        public ValidateVersionError Error { get; }
    }
}
