using System;
using System.Text;
using Jalterex.Functional;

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
            if (answerType != 2)
            {
                return Result.Fail<string>(GetErrorMessage($"Incorrect answer type value. Expected: 2, received: {answerType}"));
            }

            i += 1;
            byte[] bytes1 = new byte[2];
            Buffer.BlockCopy(_advancedResponse.Payload, i, bytes1, 0, 2);
            short parameterId1 = (short)converter16.Convert(bytes1);

            if (parameterId1 != 2)
            {
                return Result.Fail<string>(GetErrorMessage($"Incorrect parameter received. Expected 'return code', received (parameter Id): {parameterId1}"));
            }

            i += 3;
            byte returnCode = _advancedResponse.Payload[i];
            const byte notExistResponse = 3;

            if (returnCode != 0)
            {
                if (returnCode == notExistResponse)
                {
                    return Result.Ok("");
                }
                return Result.Fail<string>($"Return code value is an error. Errod code - {returnCode}");
            }

            if (_advancedResponse.Payload.Length < 13)
            {
                return Result.Fail<string>(GetErrorMessage("Response payload is too short"));
            }

            i += 1;
            byte[] bytes2 = new byte[2];
            Buffer.BlockCopy(_advancedResponse.Payload, i, bytes2, 0, 2);
            short parameterId2 = (short)converter16.Convert(bytes2);

            if (parameterId2 != 9)
            {
                return Result.Fail<string>(GetErrorMessage($"Incorrect parameter received. Expected 'item name', received (parameter Id): {parameterId2}"));
            }

            i += 3;
            byte stringLength = _advancedResponse.Payload[i];
            i += 1;
            if (_advancedResponse.Payload.Length < i + stringLength)
            {
                return Result.Fail<string>(GetErrorMessage("Response payload is too short"));
            }
            byte[] bytes3 = new byte[stringLength];
            Buffer.BlockCopy(_advancedResponse.Payload, i, bytes3, 0, stringLength);
            return Result.Ok((string)converterString.Convert(bytes3));
        }

        private static string GetErrorMessage(string error)
        {
            return "An error occured while parsing file download ACK (checking which certificate files exist)." + error;
        }
    }
}
