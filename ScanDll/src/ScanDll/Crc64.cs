namespace ScanDll
{
    /// <summary>
    /// CRC-64/ECMA-182: polynomial 0x42F0E1EBA9EA3693, MSB first, no reflection, no final xor; the
    /// seed is the initial value, so with seed 0 an empty or all-zero input gives 0.
    /// </summary>
    public static class Crc64
    {
        private const ulong m_Polynomial = 0x42F0E1EBA9EA3693;
        private static readonly ulong[] m_Table = CreateTable();

        private static ulong[] CreateTable()
        {
            ulong[] arTable = new ulong[256];
            for (int i = 0; i < 256; i++)
            {
                ulong lCrc = (ulong)i << 56;
                for (int j = 0; j < 8; j++)
                {
                    lCrc = (lCrc & 0x8000000000000000) != 0 ? (lCrc << 1) ^ m_Polynomial : lCrc << 1;
                }
                arTable[i] = lCrc;
            }
            return arTable;
        }

        public static ulong Compute(ulong seed, byte[] data)
        {
            ulong lCrc = seed;
            foreach (byte b in data)
            {
                lCrc = m_Table[(byte)(lCrc >> 56) ^ b] ^ (lCrc << 8);
            }
            return lCrc;
        }
    }
}
