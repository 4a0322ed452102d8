namespace SerialPortWrapper
{
    public static class Link
    {
        public static ILink SerialPort()
        {
            return new SerialLink();
        }
    }
}
