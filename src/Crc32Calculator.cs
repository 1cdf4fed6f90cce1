/*
 * Computes a CRC-32 from a 256-entry lookup table built once when the class loads. Compute feeds
 * each byte through that table, starting from all ones and inverting at the end.
 */
namespace EMLConverterWizard
{
    /// <summary>CRC-32 (IEEE 802.3, the checksum of zip entries).</summary>
    public static class Crc32Calculator
    {
        private static readonly uint[] Table = BuildTable();

        private static uint[] BuildTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    // Shift right eight times, folding in the polynomial whenever a 1 bit drops
                    // off the low end.
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        /// <summary>The CRC-32 of all bytes of data.</summary>
        public static uint Compute(byte[] data)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data)
            {
                crc = Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            // The final inversion makes empty input return 0.
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
