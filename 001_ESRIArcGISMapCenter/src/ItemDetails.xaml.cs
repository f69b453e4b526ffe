/*
 * Drives an item details panel whose DataContext is either an OnlineUserItem or an
 * OnlineSearchItem. Selecting a tab or rebinding the panel triggers lazy, asynchronous loads of
 * server details and comments through MapCenterEnvironment.OnlineSearch, whose callbacks
 * deserialize JSON and update the bound item or the comment list. Button handlers run searches on
 * the parent MapCenterWindow, add the item to the desktop application, change sharing, thumbnail
 * or package, rate, delete, and add, edit or delete comments. CommentsListBox.ItemsSource doubles
 * as the comments-loaded flag: null means the next visit fetches again. Closed and Deleted are
 * raised as bubbling routed events so containers can react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Input;
using Microsoft.Win32; // need to add PresentationFramework.dll and WindowsBase.dll to project ref's

using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;


using System.IO;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.ArcMapUI;

namespace ESRI.ArcGIS.MapCenter
{
	public partial class ItemDetails
	{
		/// <summary>
		/// Raised by Close_Click after the panel collapses; bubbling lets any ancestor handle it
		/// without holding a reference to this control.
		/// </summary>
		public static readonly RoutedEvent ClosedEvent = EventManager.RegisterRoutedEvent("Closed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ItemDetails));
		public event RoutedEventHandler Closed
		{
			add
			{
				AddHandler(ClosedEvent, value);
			}
			remove
			{
				RemoveHandler(ClosedEvent, value);
			}
		}


        /// <summary>
        /// Raised only from Delete_Button_Click's callback, after the server reports a successful
        /// deletion.
        /// </summary>
        public static readonly RoutedEvent DeletedEvent = EventManager.RegisterRoutedEvent("Deleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ItemDetails));
        public event RoutedEventHandler Deleted
        {
            add
            {
                AddHandler(DeletedEvent, value);
            }
            remove
            {
                RemoveHandler(DeletedEvent, value);
            }
        }

        /// <summary>
        /// Sorts comment Created strings by their first ten characters read as a whole number,
        /// larger values first. For "1300000000123" against "1200000000456", 1300000000 is compared
        /// with 1200000000 and the first gets -1, so it sorts ahead. Digits after the tenth are
        /// ignored, so such values equal in their first ten digits compare equal; a string shorter
        /// than ten characters or with non-digits there throws from Substring or Parse.
        /// </summary>
        private class sortCreatedHelper : IComparer<Object>
        {
            public int Compare(Object a, Object b)
            {
                string sa = (string)a;
                string ts = sa.Substring(0, 10);
                long milli1 = Int64.Parse(ts);

                string sb = (string)b;
                string ts2 = sb.Substring(0, 10);
                long milli2 = Int64.Parse(ts2);

                // The signs are reversed from the usual ascending convention, which is what gives
                // the descending order.
                if (milli1 < milli2)
                {
                    return 1;
                }
                else if (milli1 == milli2)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
        }

        public ItemDetails()
		{
			InitializeComponent();
			this.FlowDirection = MapCenterEnvironment.FlowDirection;
			// Hooked so that rebinding the panel to another item refreshes whichever tab is
			// currently showing.
			this.DataContextChanged += ItemDetails_DataContextChanged;
		}
		
		private void ItemDetails_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// if the user selects a new item we need to force the comments and details tabs to get loaded
			// normally they get loaded only when clicking on the tab
			CommentsListBox.ItemsSource = null;
			// Clearing ItemsSource just above is what lets LoadComments get past its
			// already-loaded check for the newly bound item.
			if (CommentsTab.IsSelected)
			{
				this.LoadComments();
			}
			if (PropertiesTab.IsSelected)
			{
				this.LoadItemDetails();
			}
		}
		
		private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Index 1 loads item details and index 2 loads comments; these numbers follow the tab
			// order in the XAML and must change with it.
			if (TabControl.SelectedIndex == 1)
			{
				this.LoadItemDetails();
			}
			else if (TabControl.SelectedIndex == 2)
			{
				this.LoadComments();
			}
		}
		
		private void OwnerButton_Click(object sender, RoutedEventArgs e)
		{
			// get the owner name from the hyperlink button
			HyperlinkButton button = sender as HyperlinkButton;
			// The "owner:" prefix turns the clicked text into a field-qualified query, so clicking
			// "someuser" searches "owner:someuser".
			string ownername = "owner:" + button.hyperlinkContentText.Text;
			
			// find our containing MapCenterWindow and call Search on it
			MapCenterWindow mapcenterwindow = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
			mapcenterwindow.DoSearch(ownername, 0, false);
		}
		
		private void TagButton_Click(object sender, RoutedEventArgs e)
		{
			// get the tag name from the hyperlink button
			HyperlinkButton button = sender as HyperlinkButton;
			// Same pattern as OwnerButton_Click, with the "tags:" prefix, so clicking "roads"
			// searches "tags:roads".
			string tagname = "tags:" + button.hyperlinkContentText.Text;
			
			// find our containing MapCenterWindow and call Search on it
			MapCenterWindow mapcenterwindow = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
			mapcenterwindow.DoSearch(tagname, 0, false);
		}
		
		private void Close_Click(object sender, RoutedEventArgs e)
		{
			// close myself
			this.Visibility = Visibility.Collapsed;
			// Raised after collapsing, so listeners see the panel already hidden.
			this.RaiseEvent(new RoutedEventArgs(ItemDetails.ClosedEvent, this));
		}
		
		private void AddData_Click(object sender, RoutedEventArgs e)
		{
			OnlineUserItem aEsriItem = null;
			// Each type is tested separately; if the bound object is neither type, the method
			// returns below without changing the cursor or closing anything.
			if (typeof(OnlineUserItem).IsInstanceOfType(this.DataContext))
			{
				aEsriItem = (OnlineUserItem)this.DataContext;
			}
			
			OnlineSearchItem aOnlineItem = null;
			if (typeof(OnlineSearchItem).IsInstanceOfType(this.DataContext))
			{
				aOnlineItem = (OnlineSearchItem)this.DataContext;
			}

			if (aEsriItem == null && aOnlineItem == null)
			{
				return;
			}
			
			// set a watch cursor as it can take a while to open and process the package
			this.Cursor = Cursors.Wait;
			
			// close the dialog, actually close the parent window, as this allows time for the watch cursor to get invalidated
			Window aMapCenterWindow = Utilities.GetParentOfType<Window>(sender as DependencyObject);
			// The item was already captured in a local above, so the add below still has it after
			// the window is gone.
			aMapCenterWindow.Close();
			
			// try to open the maptemplate or layer package and add it to the framework
			if (aEsriItem != null)
			{
                Utilities.AddArcGISOnlineItemToDesktopApp(aEsriItem);
			}
			
			if (aOnlineItem != null)
			{
                Utilities.AddArcGISOnlineItemToDesktopApp(aOnlineItem);
			}
		}

        private void Share_Click(object sender, RoutedEventArgs e)
        {
            OnlineUserItem aEsriItem = null;
            if (typeof(OnlineUserItem).IsInstanceOfType(this.DataContext))
            {
                aEsriItem = (OnlineUserItem)this.DataContext;
            }

            if (aEsriItem == null)
            {
                return;
            }
            // The dialog gets the item itself; only its Access value is copied back afterwards.
            ShareDialog dlg = new ShareDialog(aEsriItem);
            MapCenterWindow aMapCenterWindow = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            dlg.Owner = aMapCenterWindow;
            dlg.ShowInTaskbar = false;
            bool? dlgApproved = dlg.ShowDialog();

            // Only an explicit false aborts; a true or null result both fall through and copy
            // dlg.Access onto the item.
            if (dlgApproved.HasValue && !dlgApproved.Value)
            {
                return;
            }
            aEsriItem.Access = dlg.Access;
        }

        private void Image_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            string filename = string.Empty;
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            dlg.Multiselect = false;
            dlg.Title = Properties.Resources.ChooseImage;
            dlg.Filter = Properties.Resources.ImageSupportedTypes;

            // ShowDialog returns bool?, so comparing with true treats both false and null as a
            // cancel.
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            Stream imageStream = null;
            try
            {
                if ((imageStream = dlg.OpenFile()) == null)
                {
                    return;
                }
                // 1048576 bytes is 1 MiB; anything larger is rejected before upload and focus goes
                // back to ImageButton.
                if (imageStream.Length > 1048576)
                {
                    MessageBox.Show(Properties.Resources.ImageFileTooLarge, Properties.Resources.NewGroup, MessageBoxButton.OK, MessageBoxImage.Hand);
                    FocusManager.SetFocusedElement(this, ImageButton);
                    imageStream.Dispose();
                    return;
                }
                // The using block disposes the stream on every path inside it, including the early
                // return when the DataContext is not an OnlineUserItem.
                using (imageStream)
                {
                    StreamReader reader = new StreamReader(imageStream);

                    OnlineUserItem aEsriItem = null;
                    if (typeof(OnlineUserItem).IsInstanceOfType(this.DataContext))
                    {
                        aEsriItem = (OnlineUserItem)this.DataContext;
                    }

                    if (aEsriItem == null)
                    {
                        return;
                    }
                    // The bitmap for local display is built from this stream; the upload is handed
                    // a separate stream from a second OpenFile call.
                    BitmapImage newImage = Utilities.createBitmap(imageStream);
                    string file = System.IO.Path.GetFileName(dlg.FileName);
                    MapCenterEnvironment.OnlineSearch.UpdateItemImage(aEsriItem, file, dlg.OpenFile(),
                        (sender1, args) =>
                        {
                            // Thumbnail fields change only after the server reports success, so a
                            // failed upload leaves the old image showing.
                            if (args.Error != null || !args.result.Success)
                            {
                                return;
                            }
                            aEsriItem.TheThumbnail = newImage;
                            aEsriItem.Thumbnail = file;
                        });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs when an in-place edit is committed; the whole bound item is sent to the server and
        /// the edit is undone if the update fails.
        /// </summary>
        private void InPlaceEditControl_Modified(object sender, RoutedEventArgs e)
        {
            OnlineUserItem aEsriItem = null;
            if (typeof(OnlineUserItem).IsInstanceOfType(this.DataContext))
            {
                aEsriItem = (OnlineUserItem)this.DataContext;
            }
            if (aEsriItem == null)
            {
                return;
            }
            MapCenterEnvironment.OnlineSearch.UpdateItem(aEsriItem, 
                (sender1, args) => {
                    if (args.Error != null || !args.result.Success)
                    {
                        // sender here is the outer handler's argument captured by the lambda, not
                        // the callback's sender1.
                        InPlaceEditControl editControl = sender as InPlaceEditControl;
                        editControl.UndoEdit();
                    }
                });
        }

        private void RichTextEditorControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // scroll to the bottom of the scroll viewer to work around click through scroll bug
            scrollViewer1.ScrollToEnd();
        }

        /// <summary>
        /// Sends the value currently shown by the rating control for an OnlineSearchItem; an
        /// OnlineUserItem binding is ignored.
        /// </summary>
        private void Rating_Click(object sender, RoutedEventArgs e)
        {
            OnlineSearchItem aOnlineItem = null;
            if (typeof(OnlineSearchItem).IsInstanceOfType(this.DataContext))
            {
                aOnlineItem = (OnlineSearchItem)this.DataContext;
            }
            if (aOnlineItem == null)
            {
                return;
            }

            // make sure the user has signed in
            if (String.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.FullUserName))
            {
                // When nobody is signed in, RateItem is deferred to the SignIn callback so it runs
                // after the sign-in attempt completes.
                MapCenterEnvironment.OnlineSearch.SignIn(
                    ex => { MapCenterEnvironment.OnlineSearch.RateItem(aOnlineItem.Id, rating.Rating); }
                );
            }
            else
            {
                MapCenterEnvironment.OnlineSearch.RateItem(aOnlineItem.Id, rating.Rating);
            }
        }

        /// <summary>
        /// Both outputs are reset first, so on a false return callers see a null id and zero
        /// comments rather than stale values.
        /// </summary>
        private bool FindInfo(ref string itemID, ref int numComments)
        {
            itemID = null;
            numComments = 0;

            if (typeof(OnlineUserItem).IsInstanceOfType(this.DataContext))
            {
                OnlineUserItem aEsriItem = (OnlineUserItem)this.DataContext;
                itemID = aEsriItem.Id;
                numComments = aEsriItem.NumComments;
                return true;
            }
            else if (typeof(OnlineSearchItem).IsInstanceOfType(this.DataContext))
            {
                OnlineSearchItem aOnlineItem = (OnlineSearchItem)this.DataContext;
                itemID = aOnlineItem.Id;
                numComments = aOnlineItem.NumComments;
                return true;
            }

            return false;
        }

        private void LoadItemDetails()
        {
            // load the item details from server only for online search items
            if (typeof(OnlineSearchItem).IsInstanceOfType(this.DataContext))
            {
                OnlineSearchItem aOnlineItem = (OnlineSearchItem)this.DataContext;
                // The reply arrives asynchronously in DownloadItemDetailsCompleted.
                MapCenterEnvironment.OnlineSearch.GetItemDetails(aOnlineItem.Id, new DownloadStringCompletedEventHandler2(DownloadItemDetailsCompleted));
            }
        }

        private void DownloadItemDetailsCompleted(object sender, DownloadStringCompletedEventArgs2 e)
        {
            if (e == null)
            {
                return;
            }

            OnlineSearchItem updatedItem = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                // Parsed into a separate OnlineSearchItem; parse failures are traced and the reply
                // is dropped without touching the bound item.
                updatedItem = ser.Deserialize<OnlineSearchItem>(e.Result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return;
            }
            // Checked again at reply time because the DataContext can change while the request is
            // outstanding.
            if (!typeof(OnlineSearchItem).IsInstanceOfType(this.DataContext))
            {
                return;
            }
            OnlineSearchItem oldItem = (OnlineSearchItem)this.DataContext;
            // Only Size is copied from the server reply; other fields of the bound item are left
            // as they are.
            oldItem.Size = updatedItem.Size;
        }

        private void LoadComments()
        {
            // if the comments have already been loaded then there is nothing to do
            if (CommentsListBox.ItemsSource != null)
            {
                return;
            }
            string itemID = null;
            int numComments = 0;
            FindInfo(ref itemID, ref numComments);
            // Items with no id or a NumComments of zero skip the request and leave ItemsSource
            // null, so a later visit checks again.
            if (itemID == null || numComments == 0)
            {
                CommentsListBox.ItemsSource = null;
                return;
            }
            // The list is filled asynchronously in DownloadItemCommentsCompleted.
            MapCenterEnvironment.OnlineSearch.FindItemComments(itemID, new DownloadStringCompletedEventHandler2(DownloadItemCommentsCompleted));
        }

        private void DownloadItemCommentsCompleted(object sender, DownloadStringCompletedEventArgs2 e)
        {
            if (e == null)
            {
                return;
            }

            ItemCommentsResponse response = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                // A response that fails to parse is traced and ignored, leaving ItemsSource null.
                response = ser.Deserialize<ItemCommentsResponse>(e.Result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return;
            }

            // An observable collection is used so that removing an element in
            // DeleteComment_Button_Click updates the list box directly.
            SortableObservableCollection<ItemComment> comments = new SortableObservableCollection<ItemComment>();
            foreach (ItemComment item in response.Comments)
            {
                comments.Add(item);
            }
            // The key is each comment's Created string from SortComment, ordered by
            // sortCreatedHelper, so the largest timestamps come first.
            comments.Sort(comment => SortComment(comment), new sortCreatedHelper());
            CommentsListBox.ItemsSource = comments;
        }

        /// <summary>
        /// The cast means every element sorted must be an ItemComment.
        /// </summary>
        private string SortComment(Object item)
        {
            return ((ItemComment)item).Created;
        }

        private void DeleteComment_Button_Click(object sender, RoutedEventArgs e)
        {
            // The button sits inside a list row's template; walking up to the ListBoxItem gives
            // the ItemComment bound to that row.
            Button senderButton = (Button)sender;
            // find the ListBoxItem parent as that is the ItemComment
            ListBoxItem listBoxItem = Utilities.GetParentOfType<ListBoxItem>(senderButton);
            ItemComment comment = (ItemComment)listBoxItem.DataContext;
            string itemID = null;
            int numComments = 0;
            if (!FindInfo(ref itemID, ref numComments))
            {
                return;
            }
            MapCenterEnvironment.OnlineSearch.DeleteComment(itemID, comment.Id, 
                (sender1, args) => {
                    if (args.Error != null || !args.result.Success)
                    {
                        return;
                    }
                    // The deleted comment is removed locally instead of fetching the list again;
                    // the cast relies on ItemsSource having been set by
                    // DownloadItemCommentsCompleted.
                    SortableObservableCollection<ItemComment> comments = (SortableObservableCollection<ItemComment>)CommentsListBox.ItemsSource;
                    comments.Remove(comment);
                    UpdateCommentCount(false);
                });
        }

        private void Add_Comment_Button_Click(object sender, RoutedEventArgs e)
        {
            // make sure the user has signed in
            if (String.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.FullUserName))
            {
                // The dialog is shown from the SignIn callback so it appears only after the
                // sign-in attempt completes.
                MapCenterEnvironment.OnlineSearch.SignIn(ex => { ShowCommentDialog(sender); });
            }
            else
            {
                ShowCommentDialog(sender);
            }
        }

        private void ShowCommentDialog(object sender)
        {
            CommentDialog commentDialog = new CommentDialog();
            commentDialog.Owner = Utilities.GetParentOfType<Window>(sender as DependencyObject);
            commentDialog.ShowInTaskbar = false;
            // ShowDialog blocks until the dialog closes, so the text box is read below only after
            // the user is done.
            bool? dlgApproved = commentDialog.ShowDialog();

            if (dlgApproved.HasValue && !dlgApproved.Value)
            {
                return;
            }
            string itemID = null;
            int numComments = 0;
            if (!FindInfo(ref itemID, ref numComments))
            {
                return;
            }
            MapCenterEnvironment.OnlineSearch.AddComment(itemID, commentDialog.CommentTextBox.Text,
                (sender1, args) => {
                    if (args.Error != null || !args.result.Success)
                    {
                        return;
                    }
                    // ItemsSource is cleared and the count raised before LoadComments runs. For an
                    // item with zero comments, UpdateCommentCount makes NumComments 1, so
                    // LoadComments passes its zero check and fetches the list including the new
                    // comment.
                    CommentsListBox.ItemsSource = null;
                    UpdateCommentCount(true);
                    LoadComments();
                });
        }

        private void ModifyComment_Button_Click(object sender, RoutedEventArgs e)
        {
            Button senderButton = (Button)sender;
            // find the ListBoxItem parent as that is the ItemComment
            ListBoxItem listBoxItem = Utilities.GetParentOfType<ListBoxItem>(senderButton);
            ItemComment comment = (ItemComment)listBoxItem.DataContext;

            string itemID = null;
            int numComments = 0;
            if (!FindInfo(ref itemID, ref numComments))
            {
                return;
            }
            // The same CommentDialog is relabelled for editing and prefilled with the existing
            // text.
            CommentDialog dlg = new CommentDialog();
            dlg.Title = Properties.Resources.ModifyComment;
            dlg.OKButton.Content = Properties.Resources.Update;
            dlg.CommentTextBox.Text = comment.Comment;
            dlg.Owner = Utilities.GetParentOfType<Window>(sender as DependencyObject);
            dlg.ShowInTaskbar = false;
            bool? dlgApproved = dlg.ShowDialog();

            if (dlgApproved.HasValue && !dlgApproved.Value)
            {
                return;
            }
            MapCenterEnvironment.OnlineSearch.UpdateComment(itemID, comment.Id, dlg.CommentTextBox.Text,
                (sender1, args) => {
                    if (args.Error != null || !args.result.Success)
                    {
                        return;
                    }
                    // The local comment text changes only after the server confirms; the dialog
                    // captured by the lambda still holds the text the user entered.
                    comment.Comment = dlg.CommentTextBox.Text;
                });
        }

        private void CommentsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so marking it handled stops a comment selection from
            // reaching TabControl_SelectionChanged and being taken for a tab switch.
            e.Handled = true;
        }

        /// <summary>
        /// Moves NumComments by one in either direction and clears CommentsHeader on whichever item
        /// type is bound; it returns false and changes nothing for any other DataContext.
        /// </summary>
        private bool UpdateCommentCount(bool increment)
        {
            // update the NumComments count prefix
            if (typeof(OnlineUserItem).IsInstanceOfType(this.DataContext))
            {
                OnlineUserItem aEsriItem = (OnlineUserItem)this.DataContext;
                if (increment)
                {
                    aEsriItem.NumComments++;
                }
                else
                {
                    aEsriItem.NumComments--;
                }
                aEsriItem.CommentsHeader = "";
                return true;
            }
            else if (typeof(OnlineSearchItem).IsInstanceOfType(this.DataContext))
            {
                OnlineSearchItem aOnlineItem = (OnlineSearchItem)this.DataContext;
                if (increment)
                {
                    aOnlineItem.NumComments++;
                }
                else
                {
                    aOnlineItem.NumComments--;
                }
                aOnlineItem.CommentsHeader = "";
                return true;
            }

            return false;
        }
        
        private void Delete_Button_Click(object sender, RoutedEventArgs e)
        {
            OnlineUserItem aEsriItem = null;
            if (typeof(OnlineUserItem).IsInstanceOfType(this.DataContext))
            {
                aEsriItem = (OnlineUserItem)this.DataContext;
            }
            if (aEsriItem == null)
            {
                return;
            }
            
            // find our containing MapCenterWindow and call DeleteItem on it
            MapCenterWindow mapcenterwindow = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            string msg = string.Format(Properties.Resources.DeleteMsg, aEsriItem.Title);
            string caption = Properties.Resources.DeleteCaption;
            // Only Yes proceeds; both No and Cancel abort.
            MessageBoxResult result = MessageBox.Show(mapcenterwindow, msg, caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }
            MapCenterEnvironment.OnlineSearch.DeleteItem(aEsriItem, 
                (sender1, args) => {
                    if (args.Error != null || !args.result.Success)
                    {
                        return;
                    }
                    this.RaiseEvent(new RoutedEventArgs(ItemDetails.DeletedEvent, this));
                });
        }

        private void Update_Package_Button_Click(object sender, RoutedEventArgs e)
        {
            OnlineUserItem aEsriItem = null;
            if (typeof(OnlineUserItem).IsInstanceOfType(this.DataContext))
            {
                aEsriItem = (OnlineUserItem)this.DataContext;
            }
            if (aEsriItem == null)
            {
                return;
            }
            
            OpenFileDialog dlg = new OpenFileDialog();
            string filename = string.Empty;
            
            // plant the initial directory to the ArcGIS folder in the users My Documents folder
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The folder is built by plain string concatenation under the user's Documents folder.
            folder = folder + "\\" + Properties.Resources.ArcGISFolder;
            dlg.InitialDirectory = folder;
            
            // use the title to also select layer vs map package type of file
            dlg.FileName = aEsriItem.Item;
            dlg.Multiselect = false;

            // The package kind comes from the stored file name. A name ending in ".lpk" gets the
            // layer package title and filter, and any other name gets the map package ones;
            // EndsWith here is case-sensitive, so ".LPK" goes down the map branch.
            if (aEsriItem.Item.EndsWith(".lpk"))
            {
                dlg.Title = Properties.Resources.ChooseLayerPackage;
                dlg.Filter = Properties.Resources.LayerPackageSupportedTypes;
            }
            else
            {
                dlg.Title = Properties.Resources.ChooseMapPackage;
                dlg.Filter = Properties.Resources.MapPackageSupportedTypes;
            }
            
            // allow the user to browse for a different package file, but only the right type
            string file = "";
            bool done = false;
            // The loop ends only when the chosen file name matches the item's name or the user
            // cancels. For an item "roads.lpk", picking "roads2.lpk" shows the warning: OK reopens
            // the chooser in that folder and Cancel abandons the update.
            while (!done)
            {
                // Reset on each pass so the chooser again proposes the item's own file name.
                dlg.FileName = aEsriItem.Item;
                
                if (dlg.ShowDialog() != true)
                {
                    return;
                }
                
                // get the name for the file, workaround bug where OpenFileDialog.SafeFileName is not set unless the file is opened
                file = System.IO.Path.GetFileName(dlg.FileName);
                // The comparison is exact and case-sensitive, so "Roads.lpk" does not match
                // "roads.lpk".
                if (file == aEsriItem.Item)
                {
                    done = true;
                    break;
                }
                
                // user did not pick the same package file
                // warn the user that the package file name does not match and the item may not work afterward
                string msg = string.Format(Properties.Resources.UpdateMsg, aEsriItem.Item);
				MapCenterWindow mapcenterwindow = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);

                MessageBoxResult result = MessageBox.Show(mapcenterwindow, msg, dlg.Title, MessageBoxButton.OKCancel, MessageBoxImage.Hand);
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
                // Reopens the dialog in the folder of the path the user just picked.
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(dlg.FileName);
            }

            // upload the package to update this item
            try
            {
                // This stream only checks that the file opens and is disposed at once; the upload
                // below gets a fresh stream from a second OpenFile call.
                using (Stream checkStream = dlg.OpenFile())
                {
                    if (checkStream == null)
                    {
                        return;
                    }
                }
                MapCenterEnvironment.OnlineSearch.UpdateItemPackage(aEsriItem, file, dlg.OpenFile(),
                    (sender1, args) => {
                    });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
	}
}
