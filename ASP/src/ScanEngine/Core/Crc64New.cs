namespace ScanEngine.Utils
{
    /// <summary>
    /// 64-bit CRC (ECMA-182 polynomial, bit-reflected, table driven) of a byte array, carried on
    /// from a seed so a value can be computed in parts.
    /// </summary>
    public static class Crc64New
    {
        private const ulong POLYNOMIAL = 0xC96C5795D7870F42UL;
        private static readonly ulong[] m_Table = CreateTable();

        private static ulong[] CreateTable()
        {
            ulong[] table = new ulong[256];
            for (int i = 0; i < 256; i++)
            {
                ulong crc = (ulong)i;
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 1) == 1 ? (crc >> 1) ^ POLYNOMIAL : crc >> 1;
                }
                table[i] = crc;
            }
            return table;
        }

        public static ulong Compute(ulong seed, byte[] buffer)
        {
            ulong crc = seed;
            foreach (byte b in buffer)
            {
                crc = (crc >> 8) ^ m_Table[(crc ^ b) & 0xFF];
            }
            return crc;
        }
    }
}
