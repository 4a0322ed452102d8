using System.Text;

namespace SerialPortWrapper
{
    public class Response
    {
        public Response(byte[] binary)
        {
            Binary = binary;
            Text = Encoding.ASCII.GetString(binary);
        }

        public byte[] Binary { get; }

        public string Text { get; }
    }
}
