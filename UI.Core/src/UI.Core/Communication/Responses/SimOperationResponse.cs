/*
 * Reads only the first non-empty line, which must have the form <SIMPIN_OP_RESULT>:a,b. The tag is
 * matched case-insensitively, and the line must carry exactly two non-empty comma-separated
 * values, which build a SimOperationInfo. Any other shape returns null.
 */
using System;
using SerialPortWrapper;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
    public static class SimOperationResponse
    {
        private const string RowStart = "cfg_info:";

        public static Maybe<SimOperationInfo> GetResponseValues(Response responseBase)
        {
            var lines = responseBase.Text.Split(new[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length < 1)
            {
                return null;
            }
            // Splitting on every colon means a value containing a colon produces more than two
            // columns and is rejected.
            var columns = lines[0].Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            if (columns.Length != 2)
            {
                return null;
            }

            if (!string.Equals(columns[0], "<SIMPIN_OP_RESULT>", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var valueList = columns[1].Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (valueList.Length != 2)
            {
                return null;
            }

            return new SimOperationInfo(valueList[0], valueList[1]);
        }
    }
}
