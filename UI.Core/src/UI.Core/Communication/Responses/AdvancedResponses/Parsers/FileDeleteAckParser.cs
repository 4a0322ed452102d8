/*
 * Checks a file removal acknowledgement and reports only success or a failure message, carrying no
 * value. The payload must pass the CRC check and hold at least eight bytes. These are read as two
 * parameters, each a two-byte id, a skipped byte and a one-byte value. The answer type at byte 3
 * must equal FileManagementCommand.RemoveFile, and the return code at byte 7 must be 0. Any other
 * content fails with a message built by GetErrorMessage.
 */
using System;
using System.Linq;
using System.Text;
using Jalterex.Functional;
using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    /// <summary>
    /// Parses response from device.
    /// </summary>
    public sealed class FileDeleteAckParser
    {
        /// <summary>
        /// Response passed in at construction; it may be null, which GetValue reports as a failure.
        /// </summary>
        private readonly AdvancedResponse _advancedResponse;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDeleteAckParser"/> class.
        /// </summary>
        /// <param name="advancedResponse">Response which will be inspected.</param>
        public FileDeleteAckParser(AdvancedResponse advancedResponse)
        {
            _advancedResponse = advancedResponse;
        }

        /// <summary>
        /// Parses data from device response.
        /// </summary>
        /// <returns>If there is nothing wrong with the file delete ACK response - returns empty result, otherwise returns result with error message.</returns>
        public Result GetValue()
        {
            if (_advancedResponse == null || !_advancedResponse.IsValid)
            {
                return Result.Fail<byte>(GetErrorMessage("File delete response is either null or not valid"));
            }

            if (_advancedResponse.Payload.Length < 8)
            {
                return Result.Fail(GetErrorMessage("File delete response payload is too short"));
            }

            ByteToValueConverterFactory.Converter converter = ByteToValueConverterFactory.Default.Get<short>();
            // i walks the fixed layout: 0 for the first id, 3 for the answer type, 4 for the
            // second id and 7 for the return code.
            int i = 0;
            byte[] answerTypeIdBytes = new byte[2];
            Buffer.BlockCopy(_advancedResponse.Payload, i, answerTypeIdBytes, 0, 2);
            short answerTypeParameterId = (short)converter.Convert(answerTypeIdBytes);

            if (answerTypeParameterId != 1)
            {
                return Result.Fail(GetErrorMessage($"Incorrect parameter received. Expected 'answer type', received (Id): {answerTypeParameterId}"));
            }

            i += 3;
            byte answerType = _advancedResponse.Payload[i];
            if (answerType != (byte)FileManagementCommand.RemoveFile)
            {
                return Result.Fail(GetErrorMessage($"Incorrect answer type value. Expected: 0, received: {answerType}"));
            }

            i += 1;
            byte[] returnCodeIdBytes = new byte[2];
            Buffer.BlockCopy(_advancedResponse.Payload, i, returnCodeIdBytes, 0, 2);
            short returnCodeParameterId = (short)converter.Convert(returnCodeIdBytes);

            if (returnCodeParameterId != 2)
            {
                return Result.Fail(GetErrorMessage($"Incorrect parameter received. Expected 'return code', received (Id): {returnCodeParameterId}"));
            }

            i += 3;
            byte returnCode = _advancedResponse.Payload[i];
            // Every non-zero code fails; no code is mapped to a specific message here.
            if (returnCode != 0)
            {
                return Result.Fail(GetErrorMessage($"Incorrect return code value. Expected 0, received: {returnCode}"));
            }

            return Result.Ok();
        }

        /// <summary>
        /// Prefixes each detail with a fixed context sentence naming the removal acknowledgement.
        /// </summary>
        private static string GetErrorMessage(string error)
        {
            return "An error occured while parsing file removal ACK." + error;
        }
    }
}
