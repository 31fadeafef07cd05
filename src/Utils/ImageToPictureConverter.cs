/*
 * Converts between System.Drawing images and OLE IPictureDisp objects through AxHost's protected
 * static helpers, reached by subclassing; the private constructor keeps the class from being
 * instantiated.
 */
using System; 
using System.Windows.Forms; 
using stdole; 
using Image = System.Drawing.Image;

namespace MELDERIA.TubePipe.Utils
{
    public sealed class ImageToPictureConverter : AxHost
    {
        private ImageToPictureConverter() : base(null)
        {
        }

        public static IPictureDisp Convert(Image image) => (IPictureDisp)AxHost.GetIPictureDispFromPicture(image);

        public static Image ConvertToImage(IPictureDisp image) => AxHost.GetPictureFromIPicture(image);
    }
}
