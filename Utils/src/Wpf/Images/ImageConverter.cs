using System.IO;
using System.Windows.Media;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images
{
    // ReSharper disable once InconsistentNaming
    public static class ImageConverter
    {
        /// <summary>
        /// This method converts from <see cref="System.Drawing.Bitmap"/> to <see cref="ImageSource"/> cause WpfApplications can only work with ImageSources
        /// </summary>
        public static ImageSource GetImageSourceFromDrawingBitmap(System.Drawing.Bitmap bmp)
        {
            var memoryStream = new MemoryStream();
            bmp.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
            // Rewind so the image decodes from the start of the PNG data.
            memoryStream.Position = 0;
            var imageSource = new System.Windows.Media.Imaging.BitmapImage();
            imageSource.BeginInit();
            imageSource.StreamSource = memoryStream;
            imageSource.EndInit();

            return imageSource;
        }
    }
}
