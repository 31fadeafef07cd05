/*
 * Loads a block of bytes from an embedded resource once, when the class is first used, and lets
 * other classes read numbers and byte runs from it by offset. GetInt32, GetInt64, GetSingle and
 * GetDouble read fixed-size values with BitConverter, while CopyTo reads a length-prefixed run of
 * bytes and copies it into an array.
 */
using System;
using System.IO;
using System.Reflection;


namespace MELDERIA.TubePipe
{
    internal class ImageSerializer
    {
        internal static readonly byte[] data;
        internal readonly int reserved;
        internal readonly int reservedIndex;

        /// <summary>
        /// Runs before any static member is read, so every accessor sees data already filled; an
        /// exception here surfaces as a TypeInitializationException on each later use of the class.
        /// </summary>
        static ImageSerializer()
        {
            if (data == null)
            {
                string assemblyName = "TlRJLlR1YmVQaXBlJQ==";
                byte[] bytes = Convert.FromBase64String(assemblyName);
                assemblyName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                // The Base64 text above, read as UTF-8, names the manifest resource, and the array
                // returned by SelectionCollection.DisposeDockingPane for that stream becomes data.
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyName);
                data = SelectionCollection
                  .DisposeDockingPane(97L, stream);
            }
        }
        public ImageSerializer() { }
        /// <summary>
        /// BitConverter reads in the machine's byte order and throws unless offset plus the value's
        /// size fits inside data.
        /// </summary>
        internal static int GetInt32(int offset) => BitConverter.ToInt32(ImageSerializer.data, offset);
        internal static long GetInt64(int offset) => BitConverter.ToInt64(ImageSerializer.data, offset);
        internal static float GetSingle(int offset) => BitConverter.ToSingle(ImageSerializer.data, offset);
        internal static double GetDouble(int offset) => BitConverter.ToDouble(ImageSerializer.data, offset);
        /// <summary>
        /// The length prefix takes one, two or four bytes, chosen by the top two bits of the first
        /// byte: 0x05 gives length 5 with the bytes starting at offset+1, and 0x81 0x00 gives (0x01
        /// &lt;&lt; 8) | 0x00 = 256 starting at offset+2.
        /// </summary>
        internal static void CopyTo(Array target, int offset)
        {
            int num = 0;
            if (((uint)ImageSerializer.data[offset] & 128U) == 0U)
            {
                num = ImageSerializer.data[offset];
                ++offset;
            }
            else if (((uint)ImageSerializer.data[offset] & 64U) == 0U)
            {
                num = ((int)ImageSerializer.data[offset] & -129) << 8;
                num |= (int)ImageSerializer.data[offset + 1];
                offset += 2;
            }
            else
            {
                num = ((int)ImageSerializer.data[offset] & -193) << 24;
                num |= (int)ImageSerializer.data[offset + 1] << 16;
                num |= (int)ImageSerializer.data[offset + 2] << 8;
                num |= (int)ImageSerializer.data[offset + 3];
                offset += 4;
            }
            if (num < 1)
                return;
            // Buffer.BlockCopy counts bytes, not elements, so a double[] of N elements takes at
            // most 8N bytes, filled from its first element; a length below 1 leaves target
            // unchanged.
            Buffer.BlockCopy(ImageSerializer.data, offset, target, 0, num);
        }
    }
}
