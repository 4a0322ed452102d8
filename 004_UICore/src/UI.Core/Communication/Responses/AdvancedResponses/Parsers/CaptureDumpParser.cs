using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Jalterex.Functional;
using UI.Core.Communication.Models.FileManagement;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
    internal sealed class CaptureDumpParser
    {
        private readonly List<AdvancedResponse> _responses;
        
        public CaptureDumpParser(List<AdvancedResponse> responses)
        {
            _responses = responses;
        }

        public Result<FileDumpStructure> GetValue()
        {
            if (_responses == null || _responses.Count != 1)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            AdvancedResponse advancedResponse = _responses.First();
            if (!advancedResponse.IsValid || advancedResponse.Payload.Length < 12)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            ByteToValueConverterFactory.Converter converter16 = ByteToValueConverterFactory.Default.Get<short>();
            ByteToValueConverterFactory.Converter converterString = ByteToValueConverterFactory.Default.Get<string>();
            
            int parameterPointer = 0;
            byte[] bytes = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, 0, bytes, 0, 2);
            short paramterId = (short)converter16.Convert(bytes);
            if (paramterId != 1)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            byte answerType = advancedResponse.Payload[3];
            if (answerType != 2)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }
            parameterPointer += 4;

            byte[] bytes2 = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, 4, bytes2, 0, 2);
            short paramterId2 = (short)converter16.Convert(bytes2);
            if (paramterId2 != 2)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            byte returnCode = advancedResponse.Payload[7];
            if (returnCode != 0)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }
            parameterPointer += 4;

            byte[] bytes3 = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, 8, bytes3, 0, 2);
            short paramterId3 = (short)converter16.Convert(bytes3);
            if (paramterId3 != 11)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }
            parameterPointer += 2;

            byte id = advancedResponse.Payload[11];
            parameterPointer += 2;

            if (advancedResponse.Payload.Length < parameterPointer + id + 5)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            byte[] byteIDString = new byte[id];
            Buffer.BlockCopy(advancedResponse.Payload, 12, byteIDString, 0, id);
            string idString = (string)converterString.Convert(byteIDString);
            FileDumpStructure fileDumpStructure = new FileDumpStructure(idString);
            parameterPointer += id;

            byte[] bytes4 = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, parameterPointer, bytes4, 0, 2);
            short paramterId4 = (short)converter16.Convert(bytes4);
            if (paramterId4 != 8)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }
            parameterPointer += 3;
            
            byte[] bytes5 = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, parameterPointer, bytes5, 0, 2);
            short noOfFiles = (short)converter16.Convert(bytes5);
            parameterPointer += 2;

            while (parameterPointer < advancedResponse.PayloadLength)
            {
                if (advancedResponse.Payload.Length < parameterPointer + 4)
                {
                    return Result.Fail<FileDumpStructure>("Invalid response");
                }

                byte[] bytes6 = new byte[2];
                Buffer.BlockCopy(advancedResponse.Payload, parameterPointer, bytes6, 0, 2);
                short paramterId6 = (short)converter16.Convert(bytes6);
                if (paramterId6 != 9)
                {
                    return Result.Fail<FileDumpStructure>("Invalid response");
                }
                parameterPointer += 2;
                
                byte fileInfoType = advancedResponse.Payload[parameterPointer];
                byte stringLenght = advancedResponse.Payload[parameterPointer + 1];
                if (advancedResponse.Payload.Length < parameterPointer + 2 + stringLenght)
                {
                    return Result.Fail<FileDumpStructure>("Invalid response");
                }
                
                byte[] stringBytes = new byte[stringLenght];
                Buffer.BlockCopy(advancedResponse.Payload, parameterPointer + 2, stringBytes, 0, stringLenght);
                string fileName = (string)converterString.Convert(stringBytes);
                
                fileDumpStructure.FileNames.Add(fileName);
                parameterPointer += stringLenght;
                parameterPointer += 2;
            }

            if (fileDumpStructure.FileNames.Count != noOfFiles)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            return Result.Ok(fileDumpStructure);

        }
    }
}
