using System.IO;
using System.IO.Compression;

namespace Weighing
{
    /// <summary>GZip compression of byte arrays.</summary>
    public static class GZipUtils
    {
        public static byte[] Compress(byte[] data)
        {
            if (data == null) return null;
            using (var output = new MemoryStream())
            {
                using (var gz = new GZipStream(output, CompressionMode.Compress))
                    gz.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        /// <summary>Unpacks GZip data; data that is not GZip (no 1F 8B header) is returned as it is.</summary>
        public static byte[] Decompress(byte[] data)
        {
            if (data == null || data.Length < 2 || data[0] != 0x1F || data[1] != 0x8B)
                return data;
            using (var input = new MemoryStream(data))
            using (var gz = new GZipStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                gz.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
