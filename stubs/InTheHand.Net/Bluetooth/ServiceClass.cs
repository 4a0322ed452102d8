// Stands in for 32feet.NET's InTheHand.Net.Bluetooth.ServiceClass: the service class bits of a class of device
// (the code only compares them as a number).
using System;

namespace InTheHand.Net.Bluetooth
{
    [Flags]
    public enum ServiceClass
    {
    }
}
