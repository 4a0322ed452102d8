namespace SerialPortWrapper
{
    public interface ICommand
    {
        byte[] Bytes { get; }
    }
}
