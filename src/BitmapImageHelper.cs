/*
 * Converts a System.Drawing image into a WPF BitmapImage by saving it as PNG into a memory stream
 * and loading the BitmapImage from that stream; null input or any exception gives null.
 */
using System.IO; 
using System.Windows.Media.Imaging; 
using Image = System.Drawing.Image; 
using System.Drawing.Imaging;

namespace MELDERIA.TubePipe
{
    internal class BitmapImageHelper
    {
        internal static BitmapImage ToBitmapImage(Image image)
        {
            try
            {
                if (image == null)
                {
                    return null;
                }

                MemoryStream memoryStream = new MemoryStream();
                image.Save(memoryStream, ImageFormat.Png);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // After Save the stream position sits at its end, so it is rewound before the
                // BitmapImage reads it.
                memoryStream.Seek(0, SeekOrigin.Begin);
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.EndInit();
                return bitmapImage;
            }
            catch
            {
                return null;
            }
        }
    }
}
