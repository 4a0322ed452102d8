/*
 * Collects cfg_info:<ident>:<value> lines from a multi-line reply into ResponseValue pairs and
 * wraps them in a DeviceInfo. The result is returned only when DeviceInfo reports itself valid.
 * Lines without the prefix, or with an empty ident before the first colon, are skipped.
 */
using System;
using System.Collections.Generic;
using SerialPortWrapper;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
    public static class InfoResponse
    {
        //+RESP:cfg_info:<ident>:<value>\r\n

        private const string RowStart = "cfg_info:";
        public static Maybe<DeviceInfo> GetResponseValues(Response responseBase)
        {
            var lines = responseBase.Text.Split(new[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
            // A reply with fewer than two non-empty lines is rejected outright, even if its only
            // line is a well-formed cfg_info line.
            if (lines.Length < 2)
            {
                return null;
            }

            var infoValues = new List<ResponseValue>();

            foreach (var line in lines)
            {
                if (!line.StartsWith(RowStart, StringComparison.Ordinal))
                {
                    continue;
                }

                var rest = line.Substring(RowStart.Length);
                // Only the first colon splits ident from value, so colons inside the value
                // survive. For example, "cfg_info:ip:1:2" gives ident "ip" and value "1:2".
                var position = rest.IndexOf(":", 0);

                if (position < 1)
                {
                    continue;
                }

                var mark = rest.Substring(0, position);
                var value = rest.Substring(position + 1);

                if (!string.IsNullOrEmpty(mark))
                {
                    infoValues.Add(new ResponseValue(mark, value));
                }
            }


            var deviceInfo = new DeviceInfo(infoValues);

            return (deviceInfo.Valid) ? (deviceInfo) : (null);
        }
    }
}
