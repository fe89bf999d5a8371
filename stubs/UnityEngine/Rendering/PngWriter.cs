// Stand-in helper for UnityEngine's PNG export: writes a blank (all zero, transparent) 8-bit RGBA PNG.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The pixel data is always zero, whatever the texture would hold, unlike Unity's EncodeToPNG,
    /// which encodes the texture's actual pixels. The output is built as the signature, an IHDR
    /// header, one IDAT chunk and an IEND chunk.
    /// </summary>
    internal static class PngWriter
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static byte[] Blank(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);

            byte[] header = new byte[13];
            PutUInt32(header, 0, (uint)width);
            PutUInt32(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 6;  // colour type: RGBA
            header[10] = 0; // deflate
            header[11] = 0; // adaptive filtering
            header[12] = 0; // no interlace
            WriteChunk(png, "IHDR", header);

            // Each row is a filter byte (0, none) followed by 4 zero bytes per pixel.
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] length = new byte[4];
            PutUInt32(length, 0, (uint)data.Length);
            s.Write(length, 0, 4);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            PutUInt32(crcBytes, 0, crc);
            s.Write(crcBytes, 0, 4);
        }

        // The PNG (zlib) CRC-32, bit by bit.
        private static uint Crc(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc;
        }

        private static void PutUInt32(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }
    }
}
