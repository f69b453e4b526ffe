/*
 * Shows a borderless, centered splash form whose background is a bitmap supplied by NatUI.dll. On
 * load it asks the library for height, width and stride, then allocates height times stride bytes
 * of unmanaged memory. The library fills that memory, and the form wraps it as a 32-bit RGB Bitmap
 * that reads its pixels straight from the buffer. The finalizer frees the buffer, or the load
 * handler frees it at once if loading fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SchematicDatasetEditor.Dialogs
{        
    /// <summary>
    /// Used to display unmanaged image.
    /// </summary>
    public sealed partial class SplashScreen : Form
    {
        // let managed code call to pull in unmanaged image
        [System.Runtime.InteropServices.DllImport("NatUI.dll")]
        static extern public bool GetNationalizedSchematicDatasetEditorSplashScreen(IntPtr buf, Int32 bufSize);

        [System.Runtime.InteropServices.DllImport("NatUI.dll")]
        static extern public bool GetNationalizedSchematicDatasetEditorSplashScreenDimensions(out Int32 height, out Int32 width, out Int32 stride);

        /// <summary>
        /// Must stay allocated as long as the background Bitmap is in use, because that Bitmap
        /// draws from this memory rather than from its own copy.
        /// </summary>
        private IntPtr UnmanagedBitmapPtr { get; set; }

        public SplashScreen()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~SplashScreen()
        {
            try
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(this.UnmanagedBitmapPtr);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pull in unmanaged image when form loads.
        /// </summary>
        private void SplashScreen_Load(object sender, EventArgs e)
        {
            Int32 width = 0;
            Int32 height = 0;
            Int32 stride = 0;

            try
            {
                // Pull Image back from DLL
                if (GetNationalizedSchematicDatasetEditorSplashScreenDimensions(out height, out width, out stride))
                {
                    // The buffer size in bytes is rows times bytes per row; for example, height
                    // 277 with stride 1848 (462 pixels of 4 bytes) needs 511,896 bytes.
                    Int32 size = height * stride;

                    // Unmanaged image buffer
                    UnmanagedBitmapPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

                    // Fill buffer with image
                    if (GetNationalizedSchematicDatasetEditorSplashScreen(UnmanagedBitmapPtr, size))
                    {
                        Bitmap image = new Bitmap(
                            width,
                            height,
                            stride,
                            System.Drawing.Imaging.PixelFormat.Format32bppRgb,
                            this.UnmanagedBitmapPtr);

                        this.BackgroundImage = image;
                        // The form is resized to the image, so the designer size applies only when
                        // no image loads.
                        this.Width = this.BackgroundImage.Width;
                        this.Height = this.BackgroundImage.Height;
                    }
                }
            }
            catch
            {
                try
                {
                    // On failure the form still shows, just without a background image.
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(this.UnmanagedBitmapPtr);
                }
                catch
                { }
            }
        }
    }
}
