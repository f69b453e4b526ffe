/*
 * Lists the signed-in user's own items (root and folders, gathered and sorted by the window) on one
 * page, with a side panel for an item's details. Add and Open hand the item to the desktop
 * application as the other pages do. When the panel reports the item deleted, it leaves the list.
 * The details column width is shared with the other pages through MapCenterEnvironment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class MyContentPage : Page
    {
        private SortableObservableCollection<OnlineUserItem> _items;

        public MyContentPage(SortableObservableCollection<OnlineUserItem> items)
        {
            InitializeComponent();
            this.FlowDirection = MapCenterEnvironment.FlowDirection;
            _items = items;
            this.Loaded += new RoutedEventHandler(MyContentPage_Loaded);
        }

        private void MyContentPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.ResultListBox.ItemsSource = _items;
            // All items are on this one page, so the banner shows only their number.
            this.Banner.Init("", "", Properties.Resources.MyData, -1, _items.Count, 1, -1);
        }

        private void Details_Click(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = Utilities.GetParentOfType<ListBoxItem>(sender as DependencyObject);
            // A column width of 0 means the details panel is closed; it opens at the last saved
            // width.
            if ((int)Column3.Width.Value == 0)
            {
                this.Column3.Width = MapCenterEnvironment.DetailsWindowWidth;
            }
            this.ResultListBox.SelectedItem = item.DataContext;
            this.ItemDetailsControl.Visibility = Visibility.Visible;
            this.ResultListBox.ScrollIntoView(this.ResultListBox.SelectedItem);
            this.Splitter.Visibility = Visibility.Visible;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = Utilities.GetParentOfType<ListBoxItem>(sender as DependencyObject);
            item.IsSelected = true;
            OnlineUserItem userItem = (OnlineUserItem)this.ResultListBox.SelectedItem;
            if (userItem == null)
            {
                return;
            }
            this.Cursor = Cursors.Wait;
            // The window is closed before the item is handed to the desktop application.
            Window win = Utilities.GetParentOfType<Window>(sender as DependencyObject);
            win.Close();
            Utilities.AddArcGISOnlineItemToDesktopApp(userItem);
        }

        private void ItemDetailsControl_Closed(object sender, RoutedEventArgs e)
        {
            this.Column3.Width = new GridLength(0);
            this.Splitter.Visibility = Visibility.Hidden;
        }

        private void ItemDetailsControl_Deleted(object sender, RoutedEventArgs e)
        {
            // The panel shows the selected item, which the portal has just deleted.
            OnlineUserItem deleted = this.ItemDetailsControl.DataContext as OnlineUserItem;
            this.ItemDetailsControl.Visibility = Visibility.Collapsed;
            ItemDetailsControl_Closed(sender, e);
            if (deleted != null)
            {
                _items.Remove(deleted);
            }
        }

        private void Splitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            MapCenterEnvironment.DetailsWindowWidth = this.Column3.Width;
        }
    }
}
