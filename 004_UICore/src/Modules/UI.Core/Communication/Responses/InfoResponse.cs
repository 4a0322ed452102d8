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
            var Lines = responseBase.Text.Split(new[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
            if (Lines.Length < 2)
            {
                return null;
            }

            var infoValues = new List<ResponseValue>();

            foreach (var line in Lines)
            {
                if (!line.StartsWith(RowStart, StringComparison.Ordinal))
                {
                    continue;
                }

                var rest = line.Substring(RowStart.Length);
                var positiion = rest.IndexOf(":", 0);

                if (positiion < 1)
                {
                    continue;
                }

                var mark = rest.Substring(0, positiion);
                var value = rest.Substring(positiion + 1);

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
