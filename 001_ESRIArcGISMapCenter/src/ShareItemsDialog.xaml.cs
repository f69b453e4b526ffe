/*
 * Lets the owner of a portal group change the group's access and choose which of their own items
 * are shared with it. When the window loads it fills the access controls from the group and starts
 * an asynchronous download of the user's root content and then of each folder. It shows the valid
 * items with a check box each, and items already in the group start out ticked. On OK it updates
 * the group, counts the ticks that differ from the group's current items, and sends one share or
 * unshare request per change. A shared counter, decremented by both completion handlers, closes
 * the dialog once the last reply comes in. The caller's collection of group items is edited in
 * place as replies succeed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Web.Script.Serialization;
using System.Diagnostics;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class ShareItemsDialog : Window
    {
        /// <summary>
        /// The group being edited; OK writes its access fields back and sends it to the update
        /// call.
        /// </summary>
        private OnlineSearchGroupItem _group;
        /// <summary>
        /// Every valid item the user owns, gathered from the root and from all folders; the same
        /// collection is bound to the list box.
        /// </summary>
        private ObservableCollection<OnlineUserItem> _userItems;
        /// <summary>
        /// The caller's collection of items already in the group; it is the baseline for every tick
        /// comparison and is changed in place by the completion handlers.
        /// </summary>
        private ObservableCollection<OnlineSearchItem> _itemsInGroup;
        /// <summary>
        /// The number of share and unshare requests still waiting for a reply; it is counted up in
        /// full before any request is sent and counted down in each completion handler.
        /// </summary>
        private int _totalCallbacks;

        public ShareItemsDialog(OnlineSearchGroupItem group, ObservableCollection<OnlineSearchItem> items)
        {
            InitializeComponent();
            _group = group;
            _itemsInGroup = items;

            this.FlowDirection = MapCenterEnvironment.FlowDirection;

            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.Loaded += new RoutedEventHandler(ShareItemsDialog_Loaded);
        }

        /// <summary>
        /// This returns false only in a multi-tenant organization that has a name, cannot share
        /// publicly, and whose user is not "account_admin". For example, an ordinary member of such
        /// an organization gets false and never sees the public radio button.
        /// </summary>
        public bool CanShareGroupPublic
        {
            get
            {
                if (MapCenterEnvironment.OnlineSearch.Organization != null &&
                      MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant &&
                      !string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name) && 
                      !MapCenterEnvironment.OnlineSearch.Organization.CanSharePublic && 
                      MapCenterEnvironment.OnlineSearch.User.Role != "account_admin")
                {
                    return false;
                }
                return true;
            }
        }
        void ShareItemsDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The window closes straight away when nobody is signed in, so none of the later calls
            // to the search service are made.
            if (!MapCenterEnvironment.OnlineSearch.IsSignedIn())
            {
                Close();
                return;
            }

            //Set current values
            PublicCheckbox.IsChecked = _group.DisplayAccess == "Public group";
            // This is set after the public box because checking the public box runs its handler,
            // which enables the apply box; the group's stored value then takes effect.
            ApplyCheckbox.IsChecked = !_group.IsInvitationOnly;

            // Only the owner can edit. Everyone else gets disabled check boxes but still sees the
            // item list.
            if (_group.Owner == MapCenterEnvironment.OnlineSearch.OwnerName)
            {
                // IsChecked is a nullable bool: a false public box gives true here and disables
                // the apply box, while a null one is left alone.
                if (!PublicCheckbox.IsChecked == true)
                    ApplyCheckbox.IsEnabled = false;


                // A multi-tenant organization with a name swaps the single public box for three
                // radio buttons, and the organization button is labelled with the organization's
                // name.
                if (MapCenterEnvironment.OnlineSearch.Organization != null &&
                    MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant &&
                    !string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name))
                {
                    OrganizationButton.Content = MapCenterEnvironment.OnlineSearch.Organization.Name;
                    PublicCheckbox.Visibility = Visibility.Collapsed;
                    OrganizationStack.Visibility = Visibility.Visible;
                    if (CanShareGroupPublic)
                        PublicButton.Visibility = Visibility.Visible;

                    // Any access other than "account" or "public" falls back to the private
                    // button.
                    if (_group.Access == "account")
                        OrganizationButton.IsChecked = true;
                    else if (_group.Access == "public")
                        PublicButton.IsChecked = true;
                    else
                        PrivateButton.IsChecked = true;

                    // This repeats what the radio handler does when a button is checked: a private
                    // group cannot take applications to join.
                    if (PrivateButton.IsChecked == true)
                    {
                        ApplyCheckbox.IsEnabled = false;
                        ApplyCheckbox.IsChecked = false;
                    }
                }

            }
            else
            {
                PublicCheckbox.IsEnabled = false;
                ApplyCheckbox.IsEnabled = false;
            }
            //Get content
            MapCenterEnvironment.OnlineSearch.FindUserContent(MapCenter_DownloadMyContentCompleted);
        }

        /// <summary>
        /// This runs when the root content download ends. It keeps only the valid item types, then
        /// either shows them at once or waits for every folder download before showing root and
        /// folder items together.
        /// </summary>
        void MapCenter_DownloadMyContentCompleted(object sender, DownloadStringCompletedEventArgs2 e)
        {
            JavaScriptSerializer serializer = null;
            OnlineUserContentResponse searchResult = null;
            try
            {
                serializer = new JavaScriptSerializer();
                // Parse failure is only traced, and the list stays empty.
                searchResult = serializer.Deserialize<OnlineUserContentResponse>(e.Result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return;
            }

            //Check for valid types
            var goodItems = new ObservableCollection<OnlineUserItem>();
            foreach (var item in searchResult.Items)
            {
                if (Utilities.IsValidItem(item.Type))
                    goodItems.Add(item);
            }

            // With no folders nothing else will arrive, so the root items are shown now.
            if (searchResult.Folders.Count == 0)
            {
                //No folders, show root items
                ResultListBox.ItemsSource = goodItems;
                _userItems = goodItems;
                ShowItems();
            }

            // Counts the folder replies received so far, so that the last one to arrive triggers
            // the display.
            int foundFolder = 0;
            foreach(var folder in searchResult.Folders)
            {
                // The folder id is passed as the user state and comes back in eFolder.UserState,
                // where it is read to tag each item with its folder.
                MapCenterEnvironment.OnlineSearch.FindUserContentInFolder(folder.Id, (senderFolder, eFolder) =>
                {
                    // The counter goes up before the reply is parsed, so a folder that fails to
                    // parse still counts toward the total.
                    foundFolder++;

                    OnlineUserContentResponse searchResultItems = null;
                    try
                    {
                        JavaScriptSerializer serializerFolder = new JavaScriptSerializer();
                        searchResultItems = serializerFolder.Deserialize<OnlineUserContentResponse>(eFolder.Result);
                    }
                    catch (Exception exFolder)
                    {
                        Trace.WriteLine(exFolder.Message);
                        if (foundFolder == searchResult.Folders.Count)
                        {
                            ResultListBox.ItemsSource = goodItems;
                            _userItems = goodItems;
                            ShowItems();
                        }
                        return;
                    }

                    //Check for valid types 
                    foreach (var item in searchResultItems.Items)
                    {
                        if (Utilities.IsValidItem(item.Type))
                        {
                            // The folder id is kept on the item because the share and unshare
                            // calls take it along with the item id.
                            item.FolderId = eFolder.UserState as string;
                            goodItems.Add(item);
                        }
                    }

                    // For example, with three folders the list is bound only after the third reply
                    // has been counted, and then it holds the root items and all the folder items.
                    if (foundFolder == searchResult.Folders.Count)
                    {
                        //Ok displayh
                        ResultListBox.ItemsSource = goodItems;
                        _userItems = goodItems;
                        ShowItems();
                    }
                }, folder.Id);
            }
        }
        /// <summary>
        /// Ticks every listed item whose Id matches an item already in the group, which sets the
        /// starting state that OK compares against.
        /// </summary>
        private void ShowItems()
        {
            foreach(var itemInGroup in _itemsInGroup)
            {
                foreach(OnlineUserItem item in ResultListBox.Items)
                {
                    if (itemInGroup.Id == item.Id)
                    {
                        item.ItemInGroup = true;
                    }
                }
            }
        }

        private void Pager_PageClick(object sender, PageEventArgs e)
        {

        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The group settings are saved first and their update is not awaited; only item changes
        /// keep the dialog open.
        /// </summary>
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            
            // Replies to an earlier OK are still pending, so nothing is sent again.
            if (_totalCallbacks > 0)
                return;

            // This records whether the group was public before the dialog, which the
            // non-organization branch needs to detect a change.
            bool publicGroup = _group.Access == "public";
                    
            // In organization mode the owner always sends the group for update, whether or not anything
            // was changed.
            if (MapCenterEnvironment.OnlineSearch.Organization != null &&
                    MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant &&
                    !string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name))
            {
                // The radio buttons are set from the group only for the owner.
                if (_group.Owner == MapCenterEnvironment.OnlineSearch.OwnerName)
                {
                    //Check org vs public
                    if (OrganizationButton.IsChecked == true)
                    {
                        _group.Access = "account";
                    }
                    else if (PublicButton.IsChecked == true)
                    {
                        _group.Access = "public";
                    }
                    else
                    {
                        _group.Access = "private";
                    }

                    _group.IsPublic = PublicButton.IsChecked == true;
                    _group.IsInvitationOnly = !(ApplyCheckbox.IsChecked == true);

                    // IsPublic is true only for the public radio button, so an organization-wide group
                    // counts as not public.
                    MapCenterEnvironment.OnlineSearch.UpdateGroup(_group, null);
                }

            }
            else if (PublicCheckbox.IsChecked != publicGroup || (ApplyCheckbox.IsChecked == true) == _group.IsInvitationOnly)
            {
                // This runs only when the public box or the apply box differs from the group's previous state. The
                // nullable-to-bool comparison treats a null box as a change.
                if (PublicCheckbox.IsChecked == true)
                {
                    _group.Access = "public";
                }
                else
                {
                    _group.Access = "private";
                }
                _group.IsPublic = PublicCheckbox.IsChecked == true;
                
                _group.IsInvitationOnly = !(ApplyCheckbox.IsChecked == true);
                MapCenterEnvironment.OnlineSearch.UpdateGroup(_group, null);
            }
          
            // This compares each tick with the group's current items. For example, if the group
            // holds A and B and the user ticks C and unticks B, the count is 2: one share and one
            // unshare.
            foreach (OnlineUserItem item in ResultListBox.Items)
            {
                //Check to see if the checkmark has changed.  This is kind of a pain
                bool result = ItemInGroupList(item);
                if (item.ItemInGroup && !result)
                {
                    _totalCallbacks++;
                }
                if (!item.ItemInGroup)
                {
                    if (result)
                    {
                        _totalCallbacks++;
                    }
                }
            }

            // With no item changes there will be no callbacks to close the window, so it closes
            // here with a false result.
            if (_totalCallbacks == 0)
            {
                DialogResult = false;
                Close();
                return;
            } 

            foreach (OnlineUserItem item in ResultListBox.Items)
            {
                bool result = ItemInGroupList(item);
                // Every change is counted before any request goes out, so a reply that arrives
                // quickly cannot bring the counter to zero while requests are still to be sent.
                if (item.ItemInGroup && !result)
                {
                    //Share item
                    MapCenterEnvironment.OnlineSearch.ShareItem(item.Id, item.FolderId, item.Access == "public", item.Access == "account", _group.Id, ShareItemCompleted);
                }
                if (!item.ItemInGroup)
                {
                    if (result)
                    {
                        //Unshare item
                        MapCenterEnvironment.OnlineSearch.UnshareItem(item.Id, item.FolderId, _group.Id, UnshareItemCompleted);
                    }
                }

            }
        }

        /// <summary>
        /// When a share succeeds, the matching list item is wrapped as a search item and added to
        /// the caller's collection. Failures are not added, but they still count down.
        /// </summary>
        private void ShareItemCompleted(object sender, ShareItemEventArgs e)
        {
            if (e.Error == null)
            {
                foreach (OnlineUserItem itemInGroup in ResultListBox.Items)
                {
                    if (itemInGroup.Id == e.Result.ItemId)
                    {
                        OnlineSearchItem onlineSearchItem = new OnlineSearchItem(itemInGroup);
                        _itemsInGroup.Add(onlineSearchItem);
                    }
                }
            }
            // The count goes down whether or not the request failed, so the dialog closes once
            // every reply is in.
            _totalCallbacks--;

            if (_totalCallbacks == 0)
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// When an unshare succeeds, the first group item with the same Id is removed from the
        /// caller's collection.
        /// </summary>
        private void UnshareItemCompleted(object sender, UnshareItemEventArgs e)
        {
            if (e.Error == null)
            {
                foreach (OnlineSearchItem itemInGroup in _itemsInGroup)
                {
                    if (itemInGroup.Id == e.Result.ItemId)
                    {
                        _itemsInGroup.Remove(itemInGroup);
                        // Leaving the loop right after the removal is needed, because carrying on
                        // to enumerate the changed collection would throw.
                        break;
                    }
                }
            }
            _totalCallbacks--;

            if (_totalCallbacks == 0)
            {
                DialogResult = true;
                Close();
            }
        }
        /// <summary>
        /// A linear search by Id through the group's current items; OK calls it twice for each
        /// listed item.
        /// </summary>
        private bool ItemInGroupList(OnlineUserItem userItem)
        {
            foreach (OnlineSearchItem itemInGroup in _itemsInGroup)
            {
                if (itemInGroup.Id == userItem.Id)
                    return true;
            }
            return false; 
        }

        /// <summary>
        /// All three radio buttons share this handler. The apply box is enabled for the public and
        /// organization buttons and is disabled and cleared for the private one.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            ApplyCheckbox.IsEnabled = PrivateButton.IsChecked != true;
            if (!ApplyCheckbox.IsEnabled)
            {
                ApplyCheckbox.IsChecked = false;
            }
        }

        /// <summary>
        /// This handles both ticking and unticking the public box. Applications are allowed only
        /// for a public group, and unticking the box also clears the apply box.
        /// </summary>
        private void PublicCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            ApplyCheckbox.IsEnabled = PublicCheckbox.IsChecked == true;

            if (!ApplyCheckbox.IsEnabled)
            {
                ApplyCheckbox.IsChecked = false;
            }
        }

 
    }

}
