/*
 * Parses a single download-file answer into a FileDumpStructure holding a root directory and the
 * file names listed under it. The payload is a chain of parameters, each a two-byte id, one
 * further byte and a value. The first parameters sit at fixed offsets and are checked against
 * expected ids, and then the file name entries are read in a loop. A mismatch, non-zero return
 * code, short payload or file count that differs from the names read gives a failed Result with
 * the same message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Jalterex.Functional;
using UI.Core.Communication.Models.FileManagement;
using UI.Core.Helpers.Enums.FileManagement;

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
            // Exactly one response is required; null, empty or multiple responses all fail.
            if (_responses == null || _responses.Count != 1)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            AdvancedResponse advancedResponse = _responses.First();
            // The CRC check must pass, and the payload must reach byte 11, where the root
            // directory length is read.
            if (!advancedResponse.IsValid || advancedResponse.Payload.Length < 12)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            ByteToValueConverterFactory.Converter converter16 = ByteToValueConverterFactory.Default.Get<short>();
            ByteToValueConverterFactory.Converter converterString = ByteToValueConverterFactory.Default.Get<string>();
            
            // parameterPointer tracks the next unread offset. After the fixed header steps it is
            // 4, 8, 10 and then 12, matching the literal offsets used alongside it.
            int parameterPointer = 0;
            byte[] bytes = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, 0, bytes, 0, 2);
            short answerTypeParameterId = (short)converter16.Convert(bytes);
            if (answerTypeParameterId != 1)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            // Byte 2, between the parameter id and its value, is skipped here and in every later
            // parameter.
            byte answerType = advancedResponse.Payload[3];
            if (answerType != (byte)FileManagementCommand.DownloadFile)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }
            parameterPointer += 4;

            byte[] returnCodeIdBytes = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, 4, returnCodeIdBytes, 0, 2);
            short returnCodeParameterId = (short)converter16.Convert(returnCodeIdBytes);
            if (returnCodeParameterId != 2)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            byte returnCode = advancedResponse.Payload[7];
            if (returnCode != 0)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }
            parameterPointer += 4;

            byte[] rootDirectoryIdBytes = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, 8, rootDirectoryIdBytes, 0, 2);
            short rootDirectoryParameterId = (short)converter16.Convert(rootDirectoryIdBytes);
            if (rootDirectoryParameterId != 11)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }
            parameterPointer += 2;

            byte rootDirectoryLength = advancedResponse.Payload[11];
            parameterPointer += 2;

            // Requires the directory name plus five more bytes: two for the file count id, one
            // skipped byte and two for the count. For example, with a directory length of 4 the
            // name fills bytes 12-15, the count id sits at 16-17 and the count at 19-20, so at
            // least 21 bytes are needed.
            if (advancedResponse.Payload.Length < parameterPointer + rootDirectoryLength + 5)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            byte[] rootDirectoryBytes = new byte[rootDirectoryLength];
            Buffer.BlockCopy(advancedResponse.Payload, 12, rootDirectoryBytes, 0, rootDirectoryLength);
            string rootDirectory = (string)converterString.Convert(rootDirectoryBytes);
            FileDumpStructure fileDumpStructure = new FileDumpStructure(rootDirectory);
            parameterPointer += rootDirectoryLength;

            byte[] fileCountIdBytes = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, parameterPointer, fileCountIdBytes, 0, 2);
            short fileCountParameterId = (short)converter16.Convert(fileCountIdBytes);
            if (fileCountParameterId != 8)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }
            parameterPointer += 3;
            
            byte[] fileCountBytes = new byte[2];
            Buffer.BlockCopy(advancedResponse.Payload, parameterPointer, fileCountBytes, 0, 2);
            short noOfFiles = (short)converter16.Convert(fileCountBytes);
            parameterPointer += 2;

            // Each file entry is a two-byte id, a skipped byte, a name length byte and the name.
            // The pointer advances by 4 plus the name length per entry until it reaches the
            // payload length.
            while (parameterPointer < advancedResponse.PayloadLength)
            {
                // Ensures the id and both header bytes of the entry are present before they are
                // read.
                if (advancedResponse.Payload.Length < parameterPointer + 4)
                {
                    return Result.Fail<FileDumpStructure>("Invalid response");
                }

                byte[] fileNameIdBytes = new byte[2];
                Buffer.BlockCopy(advancedResponse.Payload, parameterPointer, fileNameIdBytes, 0, 2);
                short fileNameParameterId = (short)converter16.Convert(fileNameIdBytes);
                if (fileNameParameterId != 9)
                {
                    return Result.Fail<FileDumpStructure>("Invalid response");
                }
                parameterPointer += 2;
                
                byte fileInfoType = advancedResponse.Payload[parameterPointer];
                byte fileNameLength = advancedResponse.Payload[parameterPointer + 1];
                if (advancedResponse.Payload.Length < parameterPointer + 2 + fileNameLength)
                {
                    return Result.Fail<FileDumpStructure>("Invalid response");
                }
                
                byte[] stringBytes = new byte[fileNameLength];
                Buffer.BlockCopy(advancedResponse.Payload, parameterPointer + 2, stringBytes, 0, fileNameLength);
                string fileName = (string)converterString.Convert(stringBytes);
                
                fileDumpStructure.FileNames.Add(fileName);
                parameterPointer += fileNameLength;
                parameterPointer += 2;
            }

            // The count declared by the device must equal the number of names actually read, so
            // missing or extra entries fail.
            if (fileDumpStructure.FileNames.Count != noOfFiles)
            {
                return Result.Fail<FileDumpStructure>("Invalid response");
            }

            return Result.Ok(fileDumpStructure);

        }
    }
}
