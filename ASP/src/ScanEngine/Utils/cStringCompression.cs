namespace ScanEngine.Utils
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text;

    /// <summary>
    /// Packs the XML payloads sent to the web service: UTF-8 text, GZip-compressed, prefixed with the
    /// 4-byte length of the uncompressed text, as Base64.
    /// </summary>
    public static class cStringCompression
    {
        public static string Compress(string sText)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(sText);
            MemoryStream oStream = new MemoryStream();
            using (GZipStream oZip = new GZipStream(oStream, CompressionMode.Compress, true))
            {
                oZip.Write(buffer, 0, buffer.Length);
            }

            byte[] compressed = oStream.ToArray();
            byte[] gzBuffer = new byte[compressed.Length + 4];
            Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
            return Convert.ToBase64String(gzBuffer);
        }
    }
}
