/*
 * A dialog built around a System.Drawing Bitmap. When it loads, it converts the bitmap to PNG in
 * memory and uses the result as the window icon. OK sets DialogResult to true before closing, and
 * Cancel closes without setting it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Web.UI;
using System.IO;
using System.Drawing;

namespace ESRI.ArcGIS.MapCenter
{
  public partial class ImageDialog : Window
  {
    Bitmap _bmp;
    public ImageDialog(Bitmap bmp)
    {
      this.InitializeComponent();
      _bmp = bmp;
      this.FlowDirection = MapCenterEnvironment.FlowDirection;
      this.ResizeMode = System.Windows.ResizeMode.NoResize;
      this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      this.Loaded += new RoutedEventHandler(ImageDialog_Loaded);
    }

    private void ImageDialog_Loaded(object sender, RoutedEventArgs e)
    {
      // Set the icon of the window to the image
      MemoryStream ms = new MemoryStream();
      _bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
      // Rewinds the stream after Save so that BitmapFrame.Create decodes the image from the first
      // byte.
      ms.Seek(0, SeekOrigin.Begin);
      this.Icon = BitmapFrame.Create(ms);
    }

    private void OnCancelClick(object sender, RoutedEventArgs e)
    {
      Close();
    }

    private void OnOkClick(object sender, RoutedEventArgs e)
    {
      // This is the value that ShowDialog returns to the caller.
      DialogResult = true;
      Close();
    }
  }
}
