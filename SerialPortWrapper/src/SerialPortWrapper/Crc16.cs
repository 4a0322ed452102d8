namespace SerialPortWrapper
{
    /// <summary>
    /// Uses the reflected polynomial 0xA001 with seed 0, the CRC-16/ARC variant. Empty data yields
    /// 0.
    /// </summary>
    public static class Crc16
    {
        public static ushort ComputeChecksum(byte[] data)
        {
            ushort crc = 0;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }

            return crc;
        }
    }
}
