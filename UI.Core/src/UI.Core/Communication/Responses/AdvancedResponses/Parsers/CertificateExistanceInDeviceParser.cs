/*
 * Reads a download-file acknowledgement used to check which certificate items exist on the device,
 * and returns the item name. A running index i walks parameters laid out as a two-byte id, a
 * skipped byte and a value. The answer type is at byte 3 and the return code at byte 7. The item
 * name follows, with its length byte at 11 and its text starting at 12. A return code of 3 counts
 * as success with an empty string, so callers must test for an empty value rather than a failure
 * to learn that nothing exists.
 */
using System;
using System.Text;
using Jalterex.Functional;
using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    public sealed class CertificateExistanceInDeviceParser
    {
        private readonly AdvancedResponse _advancedResponse;

        public CertificateExistanceInDeviceParser(AdvancedResponse advancedResponse)
        {
            _advancedResponse = advancedResponse;
        }

        public Result<string> GetValue()
        {
            if (_advancedResponse == null || !_advancedResponse.IsValid)
            {
                return Result.Fail<string>(GetErrorMessage("Response is either null or not valid"));
            }

            // Eight bytes cover the answer type and return code. The longer item name part is
            // length-checked only once the return code is 0.
            if (_advancedResponse.Payload.Length < 8)
            {
                return Result.Fail<string>(GetErrorMessage("Response payload is too short"));
            }

            int i = 0;
            ByteToValueConverterFactory.Converter converter16 = ByteToValueConverterFactory.Default.Get<short>();
            ByteToValueConverterFactory.Converter converterString = ByteToValueConverterFactory.Default.Get<string>();

            byte[] bytes = new byte[2];
            Buffer.BlockCopy(_advancedResponse.Payload, i, bytes, 0, 2);
            short parameterId = (short)converter16.Convert(bytes);

            if (parameterId != 1)
            {
                return Result.Fail<string>(GetErrorMessage($"Incorrect parameter received. Expected 'answer type', received (parameter Id): {parameterId}"));
            }

            i += 3;
            byte answerType = _advancedResponse.Payload[i];
            if (answerType != (byte)FileManagementCommand.DownloadFile)
            {
                return Result.Fail<string>(GetErrorMessage($"Incorrect answer type value. Expected: 2, received: {answerType}"));
            }

            i += 1;
            byte[] returnCodeIdBytes = new byte[2];
            Buffer.BlockCopy(_advancedResponse.Payload, i, returnCodeIdBytes, 0, 2);
            short returnCodeParameterId = (short)converter16.Convert(returnCodeIdBytes);

            if (returnCodeParameterId != 2)
            {
                return Result.Fail<string>(GetErrorMessage($"Incorrect parameter received. Expected 'return code', received (parameter Id): {returnCodeParameterId}"));
            }

            i += 3;
            byte returnCode = _advancedResponse.Payload[i];
            // Return code 3 becomes Ok with an empty string; any other non-zero code fails.
            const byte notExistResponse = 3;

            if (returnCode != 0)
            {
                if (returnCode == notExistResponse)
                {
                    return Result.Ok("");
                }
                return Result.Fail<string>($"Return code value is an error. Errod code - {returnCode}");
            }

            // Thirteen bytes reach the first byte after the name length at index 11. The name is
            // then checked against its declared length; for example, a length of 5 requires 17
            // bytes.
            if (_advancedResponse.Payload.Length < 13)
            {
                return Result.Fail<string>(GetErrorMessage("Response payload is too short"));
            }

            i += 1;
            byte[] itemNameIdBytes = new byte[2];
            Buffer.BlockCopy(_advancedResponse.Payload, i, itemNameIdBytes, 0, 2);
            short itemNameParameterId = (short)converter16.Convert(itemNameIdBytes);

            if (itemNameParameterId != 9)
            {
                return Result.Fail<string>(GetErrorMessage($"Incorrect parameter received. Expected 'item name', received (parameter Id): {itemNameParameterId}"));
            }

            i += 3;
            byte stringLength = _advancedResponse.Payload[i];
            i += 1;
            if (_advancedResponse.Payload.Length < i + stringLength)
            {
                return Result.Fail<string>(GetErrorMessage("Response payload is too short"));
            }
            byte[] itemNameBytes = new byte[stringLength];
            Buffer.BlockCopy(_advancedResponse.Payload, i, itemNameBytes, 0, stringLength);
            return Result.Ok((string)converterString.Convert(itemNameBytes));
        }

        /// <summary>
        /// Prefixes each detail with a fixed context sentence naming the certificate check.
        /// </summary>
        private static string GetErrorMessage(string error)
        {
            return "An error occured while parsing file download ACK (checking which certificate files exist)." + error;
        }
    }
}
