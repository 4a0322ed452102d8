// Stands in for the maker's Jalterex.FirmwareUpdater.FlashOperationFailedException: flashing did not go through.
using System;

namespace Jalterex.FirmwareUpdater
{
    public sealed class FlashOperationFailedException : Exception
    {
        public FlashOperationFailedException(string message)
            : base(message)
        {
        }
    }
}
