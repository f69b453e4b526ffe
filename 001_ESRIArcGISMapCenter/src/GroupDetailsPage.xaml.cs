/*
 * Shows one online group, the commands the user's membership allows and a paged list of the
 * group's items. The constructor only stores the group, the search query and the shared group
 * collection. The Loaded handler then starts two independent asynchronous requests through
 * MapCenterEnvironment.OnlineSearch: one for the user's membership, whose completion sets which
 * buttons show, and one for the group's items, whose completion fills the list and the pager.
 * Join, leave and delete also go through OnlineSearch callbacks, which either show a failure
 * message or drop the group from the shared collection and step back through the frame's history.
 * Splitter drags store sizes in MapCenterEnvironment, and later openings of the page read them
 * back.
 */
namespace ESRI.ArcGIS.MapCenter
{
    using Microsoft.Win32;
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Web.Script.Serialization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    public partial class GroupDetailsPage : Page
    {
        /// <summary>
        /// The group shown. It is set from the constructor's data argument by an as-cast and is
        /// also the page's DataContext, which Image_Click reads back.
        /// </summary>
        private OnlineSearchGroupItem _group;
        /// <summary>
        /// Collection the group was opened from. It may be null, and then RemoveGroup leaves both
        /// the collection and the navigation history untouched.
        /// </summary>
        private ObservableCollection<OnlineSearchGroupItem> _groups;
        /// <summary>
        /// Latest item search response, replaced on each successful item download. Add_Button_Click
        /// and Pager_PageClick read it, so they rely on the first download having completed.
        /// </summary>
        private OnlineSearchResponse _searchResult;
        /// <summary>
        /// Row0 height saved when item details open and restored when they close.
        /// </summary>
        private GridLength _saveListHeight;
        /// <summary>
        /// Height of the group title panel, measured in Loaded before that panel is collapsed. Row0
        /// takes this height while item details show.
        /// </summary>
        private double _titleHeight;
        /// <summary>
        /// Only its emptiness matters: empty or null labels the banner as the user's own group,
        /// anything else as a plain group.
        /// </summary>
        private string _query;

        public GroupDetailsPage(string query, object data, ObservableCollection<OnlineSearchGroupItem> groups)
        {
            this.InitializeComponent();
            this.FlowDirection = MapCenterEnvironment.FlowDirection;
            this._query = query;
            this._groups = groups;
            this._group = data as OnlineSearchGroupItem;
            this.Loaded += new RoutedEventHandler(this.GroupDetailsPage_Loaded);
        }

        /// <summary>
        /// Opens the share dialog modally over the main window, passing the group and the items of
        /// the current result page.
        /// </summary>
        private void Add_Button_Click(object sender, RoutedEventArgs e)
        {
            ShareItemsDialog dialog = new ShareItemsDialog(this._group, this._searchResult.Results);
            MapCenterWindow window = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            dialog.Owner = window;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Selecting the row that holds the clicked button makes SelectedItem that row's item. The
        /// item is handed to the desktop application only after the hosting window has been closed.
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = Utilities.GetParentOfType<ListBoxItem>(sender as DependencyObject);
            item.IsSelected = true;
            OnlineSearchItem result = (OnlineSearchItem) this.ResultListBox.SelectedItem;
            if (result != null)
            {
                this.Cursor = Cursors.Wait;
                Window dad = Utilities.GetParentOfType<Window>(sender as DependencyObject);
                dad.Close();
                Utilities.AddArcGISOnlineItemToDesktopApp(result);
            }
        }

        /// <summary>
        /// Only a Yes answer sends the delete request; No and Cancel do nothing.
        /// </summary>
        private void Delete_Button_Click(object sender, RoutedEventArgs e)
        {
            MapCenterWindow window = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            if (MessageBox.Show(window, string.Format(Properties.Resources.DeleteMsg, this._group.Title), Properties.Resources.DeleteCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                MapCenterEnvironment.OnlineSearch.DeleteGroup(this._group.Id, new EventHandler<GroupOpEventArgs>(this.GroupDetailsPage_DeleteGroupCompleted));
            }
        }

        /// <summary>
        /// Appends an ascending sort by title and a page size of 100 to the query. startIndex is
        /// 1-based and is left out when it is 0 or less.
        /// </summary>
        private void DoItemSearch(string searchText, int startIndex)
        {
            string query = searchText;
            query = query + "&sortField=title&sortOrder=asc";
            query = query + "&num=100";
            if (startIndex > 0)
            {
                query = query + "&start=" + startIndex.ToString();
            }
            MapCenterEnvironment.OnlineSearch.DoSearch(query, new DownloadStringCompletedEventHandler2(this.GroupDetailsPage_DownloadItemsCompleted));
        }

        /// <summary>
        /// Opens the item details column beside the list. It restores the stored width if the
        /// column is closed, selects the row that holds the button, and hides the group panels and
        /// the horizontal splitter. It also saves Row0's height for ItemDetailsControl_Closed
        /// before shrinking Row0 to the title height.
        /// </summary>
        private void Details_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button) sender;
            ListBoxItem item = Utilities.GetParentOfType<ListBoxItem>(b);
            int width = (int) this.Column3.Width.Value;
            if (width == 0)
            {
                this.Column3.Width = MapCenterEnvironment.DetailsWindowWidth;
            }
            this.ResultListBox.SelectedItem = item.DataContext;
            this.ItemDetailsControl.Visibility = Visibility.Visible;
            this.VSplitter.Visibility = Visibility.Visible;
            this.GroupTitleDetails.Visibility = Visibility.Visible;
            this.JoinGroup.Visibility = Visibility.Collapsed;
            this.Details.Visibility = Visibility.Collapsed;
            this.HSplitter.Visibility = Visibility.Collapsed;
            this._saveListHeight = this.Row0.Height;
            Page page = Utilities.GetParentOfType<Page>(sender as DependencyObject);
            this.Row0.Height = new GridLength(this._titleHeight);
            this.ResultListBox.ScrollIntoView(this.ResultListBox.SelectedItem);
        }

        /// <summary>
        /// On failure it shows the message with any error text appended. On success with no
        /// collection passed, it reopens the user's group list, and RemoveGroup then has nothing to
        /// do; with a collection, RemoveGroup removes the group and navigates back.
        /// </summary>
        private void GroupDetailsPage_DeleteGroupCompleted(object sender, GroupOpEventArgs e)
        {
            if ((e.Error != null) || !e.result.Success)
            {
                string msg = Properties.Resources.DeleteGroupFail;
                if (e.Error != null)
                {
                    msg = msg + "  " + e.Error;
                }
                MessageBox.Show(msg, Properties.Resources.DeleteCaption);
            }
            else
            {
                MapCenterWindow win = Utilities.GetParentOfType<MapCenterWindow>(this);
                if (this._groups == null)
                {
                    win.ShowMyGroups();
                }
                this.RemoveGroup(win);
            }
        }

        /// <summary>
        /// Only UserMembership is taken from the group response. An unparsable result returns
        /// silently and leaves the buttons as they are.
        /// </summary>
        private void GroupDetailsPage_DownloadGroupDetailsCompleted(object sender, DownloadStringCompletedEventArgs2 e)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                this._group.UserMembership = serializer.Deserialize<OnlineSearchGroupItem>(e.Result).UserMembership;
            }
            catch
            {
                return;
            }
            // Buttons change only when membership data came back and CanManage is true; MemberType
            // comparisons ignore case. Example: a public group that is not invitation-only, with
            // member type none, shows Join and hides Leave. Member type owner hides Join and shows
            // Invite, Delete, Add content and Image, whatever the group settings.
            if (this._group.UserMembership != null)
            {
                if (this._group.CanManage)
                {
                    this.MembersButton.Visibility = Visibility.Visible;
                    this.JoinButton.Visibility = Visibility.Visible;
                    if (string.Compare(this._group.UserMembership.MemberType, "member", true) == 0)
                    {
                        this.LeaveButton.Visibility = Visibility.Visible;
                        this.JoinButton.Visibility = Visibility.Collapsed;
                        this.AddContentButton.Visibility = Visibility.Visible;
                    }
                    if (this._group.IsPublic && !this._group.IsInvitationOnly)
                    {
                        if (string.Compare(this._group.UserMembership.MemberType, "none", true) == 0)
                        {
                            this.JoinButton.Visibility = Visibility.Visible;
                            this.LeaveButton.Visibility = Visibility.Collapsed;
                        }
                    }
                    else if (this._group.IsInvitationOnly)
                    {
                        this.JoinButton.Visibility = Visibility.Collapsed;
                    }
                    if (string.Compare(this._group.UserMembership.MemberType, "owner", true) == 0)
                    {
                        this.JoinButton.Visibility = Visibility.Collapsed;
                        this.InviteButton.Visibility = Visibility.Visible;
                        this.DeleteButton.Visibility = Visibility.Visible;
                        this.AddContentButton.Visibility = Visibility.Visible;
                        this.ImageButton.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the list from the response and derives the pager: Num is the page size, Total the
        /// hit count and Start the 1-based index of the first hit. Example: Total 250 and Num 100
        /// give 2 full pages plus 1 for the remaining 50, so 3 pages, and Start 101 gives current
        /// page (101 - 1) / 100 = 1. Num 0 leaves both values at 0.
        /// </summary>
        private void GroupDetailsPage_DownloadItemsCompleted(object sender, DownloadStringCompletedEventArgs2 e)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                this._searchResult = serializer.Deserialize<OnlineSearchResponse>(e.Result);
            }
            catch
            {
                return;
            }
            this.ResultListBox.ItemsSource = this._searchResult.Results;
            int n = 0;
            if (this._searchResult.Num > 0)
            {
                n = this._searchResult.Total / this._searchResult.Num;
            }
            if ((this._searchResult.Num > 0) && ((this._searchResult.Total % this._searchResult.Num) > 0))
            {
                n++;
            }
            this.Pager.PageCount = n;
            this.Pager.CurrentPage = 0;
            if (this._searchResult.Num > 0)
            {
                this.Pager.CurrentPage = (this._searchResult.Start - 1) / this._searchResult.Num;
            }
        }

        /// <summary>
        /// On success it confirms the join, hides Join and refreshes the main window's sign-in
        /// controls. Otherwise it shows the failure text with any error appended.
        /// </summary>
        private void GroupDetailsPage_JoinGroupCompleted(object sender, GroupOpEventArgs e)
        {
            if ((e.Error == null) && e.result.Success)
            {
                MessageBox.Show(Properties.Resources.JoinOk, Properties.Resources.JoinCaption);
                this.JoinButton.Visibility = Visibility.Collapsed;
                MapCenterWindow win = Utilities.GetParentOfType<MapCenterWindow>(this);
                win.UpdateSignInControls();
            }
            else
            {
                string msg = Properties.Resources.JoinFail;
                if (e.Error != null)
                {
                    msg = msg + "  " + e.Error;
                }
                MessageBox.Show(msg, Properties.Resources.JoinCaption);
            }
        }

        /// <summary>
        /// Success removes the group from the collection it came from and steps back; failure shows
        /// the message with any error appended.
        /// </summary>
        private void GroupDetailsPage_LeaveGroupCompleted(object sender, GroupOpEventArgs e)
        {
            if ((e.Error == null) && e.result.Success)
            {
                MapCenterWindow win = Utilities.GetParentOfType<MapCenterWindow>(this);
                this.RemoveGroup(win);
            }
            else
            {
                string msg = Properties.Resources.LeaveGroupFail;
                if (e.Error != null)
                {
                    msg = msg + "  " + e.Error;
                }
                MessageBox.Show(msg, Properties.Resources.LeaveCaption);
            }
        }

        /// <summary>
        /// The DataContext is set before the banner and buttons are touched. The membership request
        /// completes later, so the invitation-only check below only sets Join's first state, and
        /// the membership handler may change it again.
        /// </summary>
        private void GroupDetailsPage_Loaded(object sender, RoutedEventArgs e)
        {
            string typename;
            this.DataContext = this._group;
            typename = Properties.Resources.MyGroup;
            if (!string.IsNullOrEmpty(this._query))
            {
                typename = Properties.Resources.Group;
            }
            this.Banner.Init(this._group.Title, typename, "", -1, -1, -1, 0);
            MapCenterEnvironment.OnlineSearch.FindGroup(this._group.Id, new DownloadStringCompletedEventHandler2(this.GroupDetailsPage_DownloadGroupDetailsCompleted), this._group.Id);
            if (this._group.IsInvitationOnly)
            {
                this.JoinButton.Visibility = Visibility.Collapsed;
            }
            // ActualHeight has to be read while the panel is still visible, because a collapsed
            // element lays out at zero height.
            this._titleHeight = this.GroupTitleDetails.ActualHeight;
            this.GroupTitleDetails.Visibility = Visibility.Collapsed;
            // A stored height of 0 leaves the XAML row height in place.
            if ((int) MapCenterEnvironment.GroupDetailsWindowHeight.Value != 0)
            {
                this.Row0.Height = MapCenterEnvironment.GroupDetailsWindowHeight;
            }
            this.LoadGroupItems();
        }

        /// <summary>
        /// Lets the user pick one image, rejects files over 0x100000 = 1,048,576 bytes, and uploads
        /// the file as the group's image.
        /// </summary>
        private void Image_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            dialog.Multiselect = false;
            dialog.Title = Properties.Resources.ChooseImage;
            dialog.Filter = Properties.Resources.ImageSupportedTypes;
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                Stream stream = null;
                try
                {
                    if ((stream = dialog.OpenFile()) != null)
                    {
                        if (stream.Length > 0x100000L)
                        {
                            stream.Dispose();
                            MessageBox.Show(Properties.Resources.ImageFileTooLarge, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Hand);
                            FocusManager.SetFocusedElement(this, this.ImageButton);
                        }
                        else
                        {
                            string fileName;
                            BitmapImage newImage;
                            OnlineSearchGroupItem param;
                            using (stream)
                            {
                                StreamReader reader;
                                reader = new StreamReader(stream);
                                OnlineSearchGroupItem groupItem = null;
                                // The page's DataContext, set in Loaded to the group, supplies the
                                // group to update.
                                if (typeof(OnlineSearchGroupItem).IsInstanceOfType(base.DataContext))
                                {
                                    groupItem = (OnlineSearchGroupItem) base.DataContext;
                                }
                                if (groupItem != null)
                                {
                                    // The preview bitmap is read from the first stream. A second
                                    // stream opened from the same file is what the upload
                                    // receives.
                                    newImage = Utilities.createBitmap(stream);
                                    fileName = Path.GetFileName(dialog.FileName);
                                    param = groupItem;
                                    // The local thumbnail changes only after the server reports
                                    // success, using the file name and bitmap captured here.
                                    MapCenterEnvironment.OnlineSearch.UpdateGroupImage(groupItem, fileName, dialog.OpenFile(), delegate (object sender1, GroupOpEventArgs args) {
                                        if ((args.Error == null) && args.result.Success)
                                        {
                                            param.TheThumbnail = newImage;
                                            param.Thumbnail = fileName;
                                        }
                                    });
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any error from opening, reading or uploading the file setup is shown in a
                    // message box.
                    MessageBox.Show(exc.Message);
                }
            }
        }

        /// <summary>
        /// Opens the invite dialog modally over the main window.
        /// </summary>
        private void Invite_Button_Click(object sender, RoutedEventArgs e)
        {
            InviteDialog dialog = new InviteDialog(this._group);
            MapCenterWindow window = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            dialog.Owner = window;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();
        }

        private void Details_Closed(object sender, RoutedEventArgs e)
        {
            // The group panel has hidden itself; its row shrinks to what is left in it and the
            // splitter goes, so the item list takes the space.
            this.Row0.Height = GridLength.Auto;
            this.HSplitter.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Undoes Details_Click: it restores Row0's saved height, closes the details column by
        /// setting its width to 0, and shows the group panels and horizontal splitter again.
        /// </summary>
        private void ItemDetailsControl_Closed(object sender, RoutedEventArgs e)
        {
            this.Row0.Height = this._saveListHeight;
            this.Column3.Width = new GridLength(0.0);
            this.VSplitter.Visibility = Visibility.Collapsed;
            this.JoinGroup.Visibility = Visibility.Visible;
            this.Details.Visibility = Visibility.Visible;
            this.HSplitter.Visibility = Visibility.Visible;
            this.GroupTitleDetails.Visibility = Visibility.Collapsed;
        }

        private void Join_Button_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.FullUserName))
            {
                // Sign-in runs through a callback, and the join request is sent from that callback
                // once sign-in has finished.
                MapCenterEnvironment.OnlineSearch.SignIn(delegate (Exception ex) {
                    MapCenterWindow window = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
                    window.UpdateSignInControls();
                    MapCenterEnvironment.OnlineSearch.JoinGroup(this._group.Id, new EventHandler<GroupOpEventArgs>(this.GroupDetailsPage_JoinGroupCompleted));
                });
                return;
            }
            // Already signed in, so the join request goes out directly.
            MapCenterEnvironment.OnlineSearch.JoinGroup(this._group.Id, new EventHandler<GroupOpEventArgs>(this.GroupDetailsPage_JoinGroupCompleted));
        }

        /// <summary>
        /// Restricts the item search to this group and to MapCenterEnvironment.DataFilter, giving
        /// for example "(group:ID) AND (filter)", and asks for the first page.
        /// </summary>
        private void LoadGroupItems()
        {
            string query = "group:" + this._group.Id;
            string searchText = "(" + query + ")";
            searchText = searchText + " AND (" + MapCenterEnvironment.DataFilter + ")";
            this.DoItemSearch(searchText, 0);
        }

        private void Leave_Button_Click(object sender, RoutedEventArgs e)
        {
            MapCenterEnvironment.OnlineSearch.LeaveGroup(this._group.Id, new EventHandler<GroupOpEventArgs>(this.GroupDetailsPage_LeaveGroupCompleted));
        }

        /// <summary>
        /// Opens the members dialog modally over the main window.
        /// </summary>
        private void Members_Button_Click(object sender, RoutedEventArgs e)
        {
            GroupMembersDialog dialog = new GroupMembersDialog(this._group);
            MapCenterWindow window = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            dialog.Owner = window;
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Starts a new search in the main window, from the first result, for items of the owner
        /// named by the clicked hyperlink's text.
        /// </summary>
        private void OwnerButton_Click(object sender, RoutedEventArgs e)
        {
            HyperlinkButton b = sender as HyperlinkButton;
            string query = "owner:" + b.hyperlinkContentText.Text;
            MapCenterWindow window = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            window.DoSearch(query, 0, false);
        }

        /// <summary>
        /// Pager pages are 0-based while the service's start index is 1-based, so page 2 with Num
        /// 100 asks for start 201. The query is the one stored in the last response.
        /// </summary>
        private void Pager_PageClick(object sender, PageEventArgs e)
        {
            this.DoItemSearch(this._searchResult.Query, (e.Page * this._searchResult.Num) + 1);
        }

        /// <summary>
        /// Does nothing when no collection was passed. Otherwise it removes the group, goes back
        /// one page and, if history still allows it, removes the most recent back entry as well.
        /// </summary>
        private void RemoveGroup(MapCenterWindow mc)
        {
            if (this._groups != null)
            {
                this._groups.Remove(this._group);
                if (mc.searchFrame.NavigationService.CanGoBack)
                {
                    mc.searchFrame.NavigationService.GoBack();
                }
                if (mc.searchFrame.NavigationService.CanGoBack)
                {
                    mc.searchFrame.NavigationService.RemoveBackEntry();
                }
            }
        }

        /// <summary>
        /// Stores Row0's height after a drag so that Loaded applies it the next time the page
        /// opens.
        /// </summary>
        private void Splitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            MapCenterEnvironment.GroupDetailsWindowHeight = this.Row0.Height;
        }

        /// <summary>
        /// Stores the details column width after a drag so that Details_Click reuses it.
        /// </summary>
        private void VSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            MapCenterEnvironment.DetailsWindowWidth = this.Column3.Width;
        }
    }
}
