namespace SerialPortWrapper
{
    public enum LinkType
    {
        Serial,
        Bluetooth,
        Gprs,
        UartBootMode
    }
}
