/*
 * Decompresses a GZip byte array in place through the ref parameter.
 */
using System.IO;
using System.IO.Compression;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 数据压缩（GZip）
    /// </summary>
    public static class Zip
    {
        /// <summary>
        /// 解压，结果替换原数组
        /// </summary>
        public static void DecompressByte(ref byte[] data)
        {
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                // The array is replaced only after the whole stream has decoded, so invalid GZip
                // data throws and leaves the caller's array unchanged.
                data = output.ToArray();
            }
        }
    }
}
