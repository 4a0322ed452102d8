/*
 * Parses a file info acknowledgement into a DeviceFileInfo carrying the file size and a timestamp.
 * A running index walks parameters laid out as a two-byte id, a skipped byte and a value. The
 * answer type at byte 3 must equal FileManagementCommand.FileInfo and the return code at byte 7
 * must be 0. A four-byte timestamp then follows at bytes 11-14 and a four-byte size at 18-21. A
 * non-zero return code is turned into a readable message by GetReturnCodeValueIfError, and
 * GetErrorMessage then adds a prefix.
 */
using System;
using System.Linq;
using SerialPortWrapper;
using Jalterex.Functional;
using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    /// <summary>
    /// Parses response from device.
    /// </summary>
    public sealed class FileInfoParser
    {
        private readonly AdvancedResponse _response;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileInfoParser"/> class.
        /// </summary>
        /// <param name="response">Response which will be inspected.</param>
        public FileInfoParser(AdvancedResponse response)
        {
            _response = response;
        }

        /// <summary>
        /// Parses data from device response.
        /// </summary>
        /// <returns>If there is nothing wrong with the file info ACK response - response, otherwise null.</returns>
        public Result<DeviceFileInfo> GetValue()
        {
            // Only the answer type and return code fit in eight bytes. The timestamp and size need
            // the 22-byte check that follows a zero return code.
            if (_response == null || !_response.IsValid || _response.Payload.Length < 8)
            {
                return Result.Fail<DeviceFileInfo>("Invalid response");
            }

            ByteToValueConverterFactory.Converter converter16 = ByteToValueConverterFactory.Default.Get<short>();
            // Both the timestamp and the size are read as signed 32-bit values with the int
            // converter.
            ByteToValueConverterFactory.Converter converter32 = ByteToValueConverterFactory.Default.Get<int>();

            int i = 0;
            byte[] bytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, 0, bytes, 0, 2);
            short parameterId = (short)converter16.Convert(bytes);
            if (parameterId != 1)
            {
                return Result.Fail<DeviceFileInfo>(GetErrorMessage($"Incorrect parameter received. Expected 'answer type', received (Id): {parameterId}"));
            }

            i += 3;
            byte answerType = _response.Payload[i];
            if (answerType != (byte)FileManagementCommand.FileInfo)
            {
                return Result.Fail<DeviceFileInfo>(GetErrorMessage($"Incorrect answer type value. Expected: 4, received: {answerType}"));
            }

            i += 1;
            byte[] returnCodeIdBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, i, returnCodeIdBytes, 0, 2);
            short returnCodeParameterId = (short)converter16.Convert(returnCodeIdBytes);
            if (returnCodeParameterId != 2)
            {
                return Result.Fail<DeviceFileInfo>(GetErrorMessage($"Incorrect parameter received. Expected 'return code', received (Id): {returnCodeParameterId}"));
            }

            i += 3;
            byte returnCode = _response.Payload[i];
            if (returnCode != 0)
            {
                return Result.Fail<DeviceFileInfo>(GetErrorMessage(GetReturnCodeValueIfError(returnCode)));
            }

            if (_response.Payload.Length < 22)
            {
                return Result.Fail<DeviceFileInfo>("Invalid response");
            }

            // i moves from the return code at 7 to the timestamp id at 8. Adding 3 then skips the
            // id and the byte after it.
            i += 1;
            byte[] timeStampIdBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, i, timeStampIdBytes, 0, 2);
            short timeStampParameterId = (short)converter16.Convert(timeStampIdBytes);
            if (timeStampParameterId != 7)
            {
                return Result.Fail<DeviceFileInfo>(GetErrorMessage($"Incorrect parameter received. Expected 'return code', received (Id): {timeStampParameterId}"));
            }

            i += 3;
            byte[] timeStampBytes = new byte[4];
            Buffer.BlockCopy(_response.Payload, i, timeStampBytes, 0, 4);
            int timeStamp = (int)converter32.Convert(timeStampBytes);
            // After the timestamp i is 15, where the size parameter id must be 12.
            i += 4;

            byte[] fileSizeIdBytes = new byte[2];
            Buffer.BlockCopy(_response.Payload, i, fileSizeIdBytes, 0, 2);
            short fileSizeParameterId = (short)converter16.Convert(fileSizeIdBytes);
            if (fileSizeParameterId != 12)
            {
                return Result.Fail<DeviceFileInfo>(GetErrorMessage($"Incorrect parameter received. Expected 'return code', received (Id): {fileSizeParameterId}"));
            }

            // The size value starts at 18 and ends at 21, the last byte covered by the 22-byte
            // check.
            i += 3;
            byte[] fileSizeValueBytes = new byte[4];
            Buffer.BlockCopy(_response.Payload, i, fileSizeValueBytes, 0, 4);
            int fileSize = (int)converter32.Convert(fileSizeValueBytes);

            return Result.Ok(new DeviceFileInfo(fileSize, timeStamp));
        }

        /// <summary>
        /// Maps the known codes 1, 2, 5 and 6 to descriptions. Any other code, including 3 and 4,
        /// yields a message quoting the number. The byte return code widens to short implicitly.
        /// </summary>
        private string GetReturnCodeValueIfError(short returnCode)
        {
            switch (returnCode)
            {
                case 1:
                    return "General error. Sent if there is not enough information to describe error.";
                case 2:
                    return "File already exists. Delete old file before sending new one";
                case 5:
                    return "Wrong parameters were passed to request";
                case 6:
                    return "There is not enough space to upload file";
            }

            return $"Unexpected return code: {returnCode}";
        }

        /// <summary>
        /// Prefixes each detail with a fixed context sentence. The short-payload failures above
        /// bypass it and return a bare message.
        /// </summary>
        private static string GetErrorMessage(string error)
        {
            return "An error occured while parsing file upload ACK. " + error;
        }
    }
}
