using System.IO;
using System.IO.Compression;
using System.Text;

namespace Util {
    /// <summary>
    /// Provides methods to compress and decompress strings using GZIP.
    /// </summary>
    public static class ZipEncoder {
        /// <summary>
        /// Zip a string using GZIP.
        /// </summary>
        /// <param name="s">The string to compress.</param>
        /// <returns>Returns the bytes of the compressed string.</returns>
        public static byte[] Zip(string s) {
            using MemoryStream inComingDataStream = new MemoryStream(Encoding.UTF8.GetBytes(s));
            using MemoryStream outGoingGzipOutputStream = new MemoryStream();
            // The gzip stream must be disposed before ToArray so that the final block and footer
            // are written out.
            using (GZipStream gzipStream = new GZipStream(outGoingGzipOutputStream, CompressionMode.Compress))
                inComingDataStream.CopyTo(gzipStream);
            
            return outGoingGzipOutputStream.ToArray();
        }

        /// <summary>
        /// Unzips bytes using GZIP.
        /// </summary>
        /// <param name="b">The bytes to unzip.</param>
        /// <returns>Returns the decompressed string.</returns>
        public static string Unzip(byte[] b) {
            using var msi = new MemoryStream(b);
            using var mso = new MemoryStream();
            using (var gs = new GZipStream(msi, CompressionMode.Decompress)) {
                gs.CopyTo(mso);
                gs.Dispose();
            }
            
            // The bytes are decoded as UTF-8, to match Zip.
            return Encoding.UTF8.GetString(mso.ToArray());
 
        }

    }
}
