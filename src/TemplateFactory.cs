/*
 * Loads a second embedded resource into data on first use and returns strings stored in it by
 * offset. Each string has the same one-, two- or four-byte length prefix that
 * ImageSerializer.CopyTo reads, followed by that many bytes of UTF-16 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;


namespace MELDERIA.TubePipe
{
    internal class TemplateFactory
    {
        internal static readonly byte[] data;
        internal readonly int reserved;

        internal static string GetString(int offset)
        {
            int num = 0;
            if (((uint)TemplateFactory.data[offset] & 128U) == 0U)
            {
                num = TemplateFactory.data[offset];
                ++offset;
            }
            else if (((uint)TemplateFactory.data[offset] & 64U) == 0U)
            {
                num = ((int)TemplateFactory.data[offset] & -129) << 8;
                num |= (int)TemplateFactory.data[offset + 1];
                offset += 2;
            }
            else
            {
                num = ((int)TemplateFactory.data[offset] & -193) << 24;
                num |= (int)TemplateFactory.data[offset + 1] << 16;
                num |= (int)TemplateFactory.data[offset + 2] << 8;
                num |= (int)TemplateFactory.data[offset + 3];
                offset += 4;
            }
            if (num < 1)
                return string.Empty;
            // The length counts bytes, so a length of 6 gives a three-character string; interning
            // makes repeated calls for the same text return one shared instance.
            string str = Encoding.Unicode.GetString(TemplateFactory.data, offset, num);
            return string.Intern(str);
        }

        /// <summary>
        /// Uses the same loading steps as ImageSerializer but a different resource name, and it
        /// runs before the first GetString call.
        /// </summary>
        static TemplateFactory()
        {
            if (data == null)
            {
                string assemblyName = "TlRJLlR1YmVQaXBlJA==";
                byte[] bytes = Convert.FromBase64String(assemblyName);
                assemblyName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyName);
                data = SelectionCollection
                  .DisposeDockingPane(97L, stream);
            }
        }

        public TemplateFactory() { }
    }
}
