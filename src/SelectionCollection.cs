using System;
using System.IO;

namespace MELDERIA.TubePipe
{
    /// <summary>
    /// The decoder that ImageSerializer and TemplateFactory fill their buffers through. The
    /// add-in's hidden texts and numbers, and their decoding, are not part of this source, so this
    /// decodes nothing: every lookup through either class stops here.
    /// </summary>
    internal class SelectionCollection
    {
        internal static byte[] DisposeDockingPane(long key, Stream stream)
        {
            throw new NotSupportedException("The add-in's hidden texts and numbers are not part of this source.");
        }
    }
}
