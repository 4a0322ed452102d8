using System.Text;
using SerialPortWrapper;
using UI.Core.Communication;
using UI.Core.Communication.Responses;
using UI.Core.Helpers.Extensions;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    // Answers and versions as the device gives them, read apart from a link.
    public class ResponseParserTests
    {
        // A device list (group 1, LIST; type 3, YES_SEC4) holds as many address and name pairs as there are devices.
        [Fact]
        public void BluetoothListWithFewerThanTenDevicesGivesThoseDevices()
        {
            var response = new Response(Encoding.ASCII.GetBytes("<BTCMDRES>1,3,1,A0B1C2D3E4F5,Phone\r"));

            var list = (BluetoothControlInfoDevList)BluetoothControlResponse.GetResponseValues(response).Value;

            // The address is the key and the name is the value.
            Assert.Equal("Phone", list.List["A0B1C2D3E4F5"]);
            Assert.Single(list.List);
        }

        [Fact]
        public void VersionWithoutBuildEqualsTheSameVersionWithBuildZero()
        {
            // A missing build part counts as 0.
            Assert.True(VersionExtensions.IsEqual("3.27", "3.27.0"));
            Assert.False(VersionExtensions.IsEqual("3.27", "3.27.1"));
        }
    }
}
