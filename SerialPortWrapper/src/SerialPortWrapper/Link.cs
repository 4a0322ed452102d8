namespace SerialPortWrapper
{
    public static class Link
    {
        public static ILink SerialPort()
        {
            return new SerialLink();
        }

        public static ILink BlueTooth()
        {
            return new BluetoothLink();
        }
    }
}
