/*
 * Provides two WPF pieces for an online map catalog: a search box with a placeholder prompt that
 * raises a bubbling Search routed event, and a dialog that collects a new group's title, summary,
 * contact, tags and thumbnail image. The search box treats text equal to the stored prompt as
 * empty, and SearchString, DoSearch and the focus handler all compare against that same field. In
 * the dialog, Browse must succeed before OK gets past validation, because Browse sets the file
 * name. Browse also copies the image into a memory stream, which OK passes to the asynchronous
 * group-creation call and then rewinds to build the thumbnail.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ESRI.ArcGIS.MapCenter
{

    /// <summary>
    /// Interaction logic for SearchControl.xaml
    /// </summary>
    public partial class SearchControl : UserControl
    {
        /// <summary>
        /// Registered as bubbling, so a parent element can handle Search without subscribing to
        /// this control directly. DoSearch raises it with a SearchEventArgs carrying the text and
        /// both checkbox states.
        /// </summary>
        public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchControl));

        /// <summary>
        /// Placeholder prompt shown while the box is empty and unfocused; text equal to it counts
        /// as no query.
        /// </summary>
        String defValue;

        /// <summary>
        /// CLR wrapper so callers can attach with += to the routed event.
        /// </summary>
        public event RoutedEventHandler Search
        {
            add { base.AddHandler(SearchEvent, value); }
            remove { base.RemoveHandler(SearchEvent, value); }
        }

        public SearchControl()
        {
            InitializeComponent();
            defValue = Properties.Resources.Search_ArcGIS_Online;
            FlowDirection = MapCenterEnvironment.FlowDirection;
            this.Loaded += SearchControl_Loaded;
        }

        /// <summary>
        /// A null or empty argument restores the resource prompt. The box is then reset so the new
        /// prompt shows at once, which discards any typed text.
        /// </summary>
        public void SetDefaultText(String defaultText)
        {
            if (String.IsNullOrEmpty(defaultText))
                defValue = Properties.Resources.Search_ArcGIS_Online;
            else
                defValue = defaultText;
            ClearSearch();
        }
        public void ClearSearch()
        {
            SearchTextBox.Text = defValue;
        }

        /// <summary>
        /// Returns an empty string while the prompt is displayed, so callers cannot mistake the
        /// prompt for a query.
        /// </summary>
        public String SearchString()
        {
            if (SearchTextBox.Text == defValue)
                return "";
            return SearchTextBox.Text;
        }

        /// <summary>
        /// The icon border lives inside the TextBox template, so it can only be found after the
        /// template is applied, which is why the lookup waits for Loaded. If the template has no
        /// part with that name, clicking the icon does nothing.
        /// </summary>
        private void SearchControl_Loaded(object sender, RoutedEventArgs e)
        {
            Border iconBorder = SearchTextBox.Template.FindName("PART_SearchIconBorder", SearchTextBox) as Border;
            if (iconBorder != null)
                iconBorder.MouseLeftButtonUp += new MouseButtonEventHandler(IconBorder_MouseLeftButtonUp);
        }

        void IconBorder_MouseLeftButtonUp(object obj, MouseButtonEventArgs e)
        {
            DoSearch();
        }
        /// <summary>
        /// Escape empties the box rather than restoring the prompt. The prompt returns only when
        /// focus leaves with the box still empty.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Escape)
            {
                SearchTextBox.Text = "";
                return;
            }

            if (e.Key == Key.Enter || e.Key == Key.Return)
                DoSearch();
        }

        /// <summary>
        /// Raises Search only when the text differs from the prompt and is not all whitespace. For
        /// example, "  " trims to empty and is ignored. The text is sent untrimmed.
        /// </summary>
        private void DoSearch()
        {
            if (SearchTextBox.Text != defValue && !String.IsNullOrEmpty(SearchTextBox.Text.Trim()))
                RaiseEvent(new SearchEventArgs(SearchEvent, SearchTextBox.Text, SearchData.IsChecked.Value, SearchGroups.IsChecked.Value));
        }

        private void SearchControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DoSearch();
        }


        /// <summary>
        /// The sender is cast to TextBox, so this handler must be attached to the text box itself.
        /// Gaining focus clears the prompt and styles the text normal black. Losing focus puts the
        /// prompt back into an empty box and turns whatever text remains grey italic, typed text
        /// included.
        /// </summary>
        private void SearchControl_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            bool hasFocus = (bool)e.NewValue;

            if (hasFocus)
            {
                if (tb.Text == defValue)
                    tb.Text = "";
                tb.Foreground = Brushes.Black;
                tb.FontStyle = FontStyles.Normal;
                return;
            }
            else
            {
                if (String.IsNullOrEmpty(tb.Text))
                    tb.Text = defValue;
            }

            SolidColorBrush defColor = new SolidColorBrush(Color.FromRgb(94, 94, 94));
            tb.Foreground = defColor;
            tb.FontStyle = FontStyles.Italic;
        }
    }


    /// <summary>
    /// Interaction logic for NewGroupDialog.xaml
    /// </summary>
    public partial class NewGroupDialog : Window
    {
        /// <summary>
        /// The dialog is centered over its owner and cannot be resized; its title-bar icon is set
        /// later, in Loaded.
        /// </summary>
        public NewGroupDialog()
        {
            InitializeComponent();
            FlowDirection = MapCenterEnvironment.FlowDirection;
            ResizeMode = ResizeMode.NoResize;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.Loaded += NewGroupDialog_Loaded;
        }

        public OnlineSearchGroupItem GroupItem { get; set; }

        private String FileName { get; set; }
        private Stream ImageStream { get; set; }

        /// <summary>
        /// The icon resource is a System.Drawing bitmap, so it is saved as PNG into a memory stream
        /// and rewound to position 0 before WPF decodes it into a BitmapFrame.
        /// </summary>
        void NewGroupDialog_Loaded(object sender, RoutedEventArgs e)
        {
            System.Drawing.Bitmap theBitmap = Properties.Resources.Group32;
            Utilities.HideMinimizeAndMaximizeButtons(this);
            MemoryStream stream = new MemoryStream();
            theBitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Seek(0, SeekOrigin.Begin);
            this.Icon = BitmapFrame.Create(stream);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Checks title, summary, tags and then the image file name, stopping at the first empty
        /// one and focusing its control; contact may be left empty. The wait cursor is restored
        /// inside the callback, once the request completes.
        /// </summary>
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(GroupTitle.Text))
            {
                MessageBox.Show(Properties.Resources.NewGroupTitle, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Error);
                FocusManager.SetFocusedElement(this, GroupTitle);
                return;
            }

            if (String.IsNullOrEmpty(Summary.Text))
            {
                MessageBox.Show(Properties.Resources.NewGroupSummary, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Error);
                FocusManager.SetFocusedElement(this, Summary);
                return;
            }

            if (String.IsNullOrEmpty(Tags.Text))
            {
                MessageBox.Show(Properties.Resources.NewGroupTags, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Error);
                FocusManager.SetFocusedElement(this, Tags);
                return;
            }

            if (String.IsNullOrEmpty(FileName))
            {
                MessageBox.Show(Properties.Resources.NewGroupFileName, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Error);
                FocusManager.SetFocusedElement(this, BrowseButton);
                return;
            }

            Cursor oldCursor = Cursor;
            Cursor = Cursors.Wait;
            MapCenterEnvironment.OnlineSearch.NewGroup(GroupTitle.Text, Summary.Text, Contact.Text, Tags.Text, FileName, ImageStream, (sender1, args) =>
            {
                this.Cursor = oldCursor;
                if (args.Error == null)
                {
                    // A null Error can still come with a service-reported error. Code 400 is
                    // treated as a duplicate title, and the dialog stays open for editing.
                    if (args.OnlineError != null && args.OnlineError.Code == 400)
                    {  // duplicate item
                        MessageBox.Show(Properties.Resources.DuplicateTitle, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Error);
                        FocusManager.SetFocusedElement(this, GroupTitle);
                        return;
                    }

                    if (args.result == null)
                        return;
                    GroupItem = args.result;
                    // The upload had the stream's bytes, so the stream is rewound to build the
                    // thumbnail from the same image.
                    ImageStream.Seek(0, SeekOrigin.Begin);
                    GroupItem.TheThumbnail = Utilities.createBitmap(ImageStream);
                    DialogResult = true;
                    Close();
                }
                else
                {
                    MessageBox.Show(args.Error.Message, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }

        /// <summary>
        /// Copies the picked file into memory, shows a preview and keeps only the file's name, not
        /// its path, for the upload.
        /// </summary>
        private void Browse_Button_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            dialog.Multiselect = false;
            dialog.Title = Properties.Resources.ChooseImage;
            dialog.Filter = Properties.Resources.ImageSupportedTypes;
            bool? dialogResult = dialog.ShowDialog();
            // Cancel or closing the file dialog gives false, and the earlier selection stays
            // unchanged.
            if (!dialogResult.GetValueOrDefault() || !dialogResult.HasValue)
                return;
            Stream stream = null;
            try
            {
                if ((stream = dialog.OpenFile()) == null)
                    return;         // open failed

                // 1048576 bytes is 1 MiB. Larger files are rejected, and any previous selection is
                // kept.
                if (stream.Length > 1048576)
                {
                    MessageBox.Show(Properties.Resources.ImageFileTooLarge, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Error);
                    FocusManager.SetFocusedElement(this, BrowseButton);
                    return;
                }

                // The using block disposes the file stream once the copy and preview are done.
                using (Stream input = stream)
                {
                    // A memory stream seems to be required
                    Stream input1 = input;
                    Stream output = new MemoryStream();
                    // Copies in 2048-byte chunks until Read returns 0. A 5000-byte file takes
                    // reads of 2048, 2048 and 904 bytes, then 0.
                    byte[] buffer = new byte[2048];
                    int read = input1.Read(buffer, 0, buffer.Length);
                    while (read > 0)
                    {
                        output.Write(buffer, 0, read);
                        read = input1.Read(buffer, 0, buffer.Length);
                    }

                    // The copy is left positioned at its end here.
                    ImageStream = output;
                    // input1 and stream are the same object. Rewinding lets the preview decode the
                    // file from its first byte.
                    input1.Seek(0, SeekOrigin.Begin);

                    BitmapImage bimg = Utilities.createBitmap(stream);
                    PreviewImage.Stretch = Stretch.Uniform;
                    PreviewImage.Source = bimg;

                    FileName = System.IO.Path.GetFileName(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                // Any open, read or decode failure is shown with its raw message. State set before
                // the failure, such as ImageStream, is kept.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
