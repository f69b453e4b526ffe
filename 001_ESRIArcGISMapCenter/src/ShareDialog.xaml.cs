/*
 * Shares one of the user's own items. The radio buttons choose who else sees it: everyone, the
 * organization (shown for a named multi-tenant organization), or nobody beyond its groups. The
 * user's groups are listed with three-state boxes: the portal's reply for the item does not say
 * which groups it is already shared with, so every box starts grey, meaning "leave as it is";
 * ticked groups are shared with, unticked ones unshared. OK sends one share request and, when a
 * group was unticked, one unshare request, and closes once the replies are in; the caller then
 * takes Access as the item's new access.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class ShareDialog : Window
    {
        private OnlineUserItem _item;
        /// <summary>
        /// The replies still awaited; counted in full before any request is sent.
        /// </summary>
        private int _totalCallbacks;
        private bool _failed;

        public ShareDialog(OnlineUserItem item)
        {
            InitializeComponent();
            _item = item;
            Access = item.Access;

            this.FlowDirection = MapCenterEnvironment.FlowDirection;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.Loaded += new RoutedEventHandler(ShareDialog_Loaded);
        }

        /// <summary>
        /// The access chosen: "public", "account", "shared" (groups only) or "private".
        /// </summary>
        public string Access { get; private set; }

        void ShareDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Nobody signed in: nothing can be shared, and the caller keeps the old access.
            if (!MapCenterEnvironment.OnlineSearch.IsSignedIn())
            {
                Close();
                return;
            }

            Organization org = MapCenterEnvironment.OnlineSearch.Organization;
            if (org != null && org.PortalMode == PortalMode.MultiTenant && !string.IsNullOrEmpty(org.Name))
            {
                OrganizationButton.Content = org.Name;
                OrganizationButton.Visibility = Visibility.Visible;
                // The same rule as in the share-items dialog: only an organization that may share
                // publicly, or its administrator, sees the public choice.
                if (!org.CanSharePublic && MapCenterEnvironment.OnlineSearch.User.Role != "account_admin")
                {
                    PublicButton.Visibility = Visibility.Collapsed;
                }
            }

            if (_item.Access == "public" && PublicButton.Visibility == Visibility.Visible)
                PublicButton.IsChecked = true;
            else if (_item.Access == "account" && OrganizationButton.Visibility == Visibility.Visible)
                OrganizationButton.IsChecked = true;
            else
                PrivateButton.IsChecked = true;

            OnlineFindUserResponse user = MapCenterEnvironment.OnlineSearch.User;
            if (user != null && user.Groups != null)
            {
                foreach (OnlineSearchGroupItem group in user.Groups)
                {
                    CheckBox box = new CheckBox();
                    box.Content = group.Title;
                    box.Tag = group;
                    box.IsThreeState = true;
                    box.IsChecked = null;
                    box.Margin = new Thickness(0, 2, 0, 2);
                    GroupsPanel.Children.Add(box);
                }
            }
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            List<string> shareGroups = new List<string>();
            List<string> unshareGroups = new List<string>();
            foreach (CheckBox box in GroupsPanel.Children)
            {
                OnlineSearchGroupItem group = (OnlineSearchGroupItem)box.Tag;
                if (box.IsChecked == true)
                    shareGroups.Add(group.Id);
                else if (box.IsChecked == false)
                    unshareGroups.Add(group.Id);
            }

            bool everyone = PublicButton.IsChecked == true;
            bool organization = OrganizationButton.IsChecked == true;
            if (everyone)
                Access = "public";
            else if (organization)
                Access = "account";
            else if (shareGroups.Count > 0 || _item.Access == "shared")
                Access = "shared";
            else
                Access = "private";

            _totalCallbacks = (unshareGroups.Count > 0) ? 2 : 1;
            MapCenterEnvironment.OnlineSearch.ShareItem(_item.Id, _item.FolderId, everyone, organization, string.Join(",", shareGroups), ShareItemCompleted);
            if (unshareGroups.Count > 0)
            {
                MapCenterEnvironment.OnlineSearch.UnshareItem(_item.Id, _item.FolderId, string.Join(",", unshareGroups), UnshareItemCompleted);
            }
        }

        private void ShareItemCompleted(object sender, ShareItemEventArgs e)
        {
            ReplyReceived(e.Error == null && e.Result != null && e.Result.ItemId == _item.Id);
        }

        private void UnshareItemCompleted(object sender, UnshareItemEventArgs e)
        {
            ReplyReceived(e.Error == null && e.Result != null && e.Result.ItemId == _item.Id);
        }

        /// <summary>
        /// After the last reply the dialog closes: true when every request succeeded, false
        /// otherwise, so that the caller keeps the old access.
        /// </summary>
        private void ReplyReceived(bool succeeded)
        {
            if (!succeeded)
            {
                _failed = true;
            }
            _totalCallbacks--;
            if (_totalCallbacks == 0)
            {
                DialogResult = !_failed;
                Close();
            }
        }
    }
}
