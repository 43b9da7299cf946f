/*
 * Turns a BGRA frame held in a shared memory section into a GDI+ Bitmap, first wrapping the memory
 * as a WPF BitmapSource and then copying its pixels into a locked Bitmap buffer.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using CefSharp.Internals;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace CefSharp.OffScreen
{
    public class OffScreenUtils
    {
        public static Bitmap BitmapInfoToBitmap2(BitmapInfo bitmapInfo, int stride)
        {
            // Stride is the byte length of one row, and offset 0 reads from the start of the
            // section.
            var bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromMemorySection(bitmapInfo.FileMappingHandle, bitmapInfo.Width, bitmapInfo.Height, PixelFormats.Bgra32, stride, 0);

            return BitmapSourceToBitmap2(bitmapSource);
        }

        public static Bitmap BitmapSourceToBitmap2(BitmapSource srs)
        {
            Bitmap btm = new Bitmap(srs.PixelWidth, srs.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            BitmapData data = btm.LockBits(new Rectangle(System.Drawing.Point.Empty, btm.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // Int32Rect.Empty copies the whole image, and the buffer size is Height times Stride,
            // so 100 rows of 400 bytes give 40000 bytes.
            srs.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);

            btm.UnlockBits(data);

            return btm;
        }
    }
}
