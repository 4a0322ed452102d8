using SerialPortWrapper;
using System.Linq;
using Jalterex.Functional;
using UI.Core.Communication.Responses.AdvancedResponses.Parsers;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
    /// <summary>
    /// Extension methods for response.
    /// </summary>
    public static class ResponseExtensions
    {
        /// <summary>
        /// Converts the specified raw response to a new <see cref="AdvancedResponse"/>.
        /// </summary>
        /// <param name="responseBase">Base Response to convert.</param>
        /// <param name="expected">Response id to match.</param>
        /// <returns>Advanced response if raw response valid, otherwise null.</returns>
        public static Result<AdvancedResponse> ToAdvancedResponse(this Response responseBase, AdvancedCommand.ResponseId expected) =>
            ToAdvancedResponse(responseBase, new[] { expected });

        /// <summary>
        /// Converts the specified raw response to a new <see cref="AdvancedResponse"/>.
        /// </summary>
        /// <param name="responseBase">Base Response to convert.</param>
        /// <param name="expected">Expected response IDs to match.</param>
        /// <returns>Advanced response if raw response valid, otherwise null.</returns>
        public static Result<AdvancedResponse> ToAdvancedResponse(this Response responseBase, AdvancedCommand.ResponseId[] expected)
        {
            // 14 bytes is the smallest accepted frame, and the payload length is read from bytes
            // 10-11 of it.
            if (responseBase.Binary.Length < 14)
            {
                return Result.Fail<AdvancedResponse>("Response contains less bytes than expected (expecting atleast 14 bytes)");
            }

            ushort payloadLength = EndianBitConverter.ToUInt16(responseBase.Binary, 10);
            // The frame must hold 14 bytes plus the payload length, so a length of 6 needs at
            // least 20 bytes. Longer buffers are accepted.
            if (responseBase.Binary.Length < 14 + payloadLength)
            {
                return Result.Fail<AdvancedResponse>($"Response contains less bytes than expected (expecting atleast {14 + payloadLength} bytes)");
            }

            AdvancedResponse response = new AdvancedResponse(responseBase.Binary);
            // An empty expected array always fails.
            if (expected.Any(x => x == response.ResponseId))
            {
                return Result.Ok(response);
            }

            return Result.Fail<AdvancedResponse>($"Response Id from device does not match with expected response Id. Received response - {response.ResponseId}, expected response(s) - {string.Join(",", expected)}");
        }

        /// <summary>
        /// Gets how many additional responses should be received for command.
        /// Decodes additional responses count from given <paramref name="advancedResponse"/>.
        /// </summary>
        /// <param name="advancedResponse">Response with encoded count.</param>
        /// <param name="expectedResponseId">The expected response identifier.</param>
        /// <returns>Number of additional responses to receive.</returns>
        public static Result<int> ToAdditionalResponsesCount(this AdvancedResponse advancedResponse, AdvancedCommand.ResponseId expectedResponseId)
        {
            // Fails on a null response or a different response id. Beyond that, the payload is not
            // validated.
            Result<int> invalidResponse = Result.Fail<int>("Invalid response");
            if (advancedResponse == null || advancedResponse.ResponseId != expectedResponseId)
            {
                return invalidResponse;
            }

            int result = 0;
            // Payloads of 1, 2 or 4 bytes are decoded as unsigned. Any other length, including 0,
            // gives Ok(0).
            switch (advancedResponse.PayloadLength)
            {
                case 1:
                    result = EndianBitConverter.ToByte(advancedResponse.Payload);
                    break;
                case 2:
                    result = EndianBitConverter.ToUInt16(advancedResponse.Payload, 0);
                    break;
                case 4:
                    result = (int)EndianBitConverter.ToUInt32(advancedResponse.Payload, 0);
                    break;
            }

            return Result.Ok(result);
        }
    }
}
