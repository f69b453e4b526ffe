/*
 * Lists a group's members: the owner above, the other members (administrators and users) below.
 * The group's owner can select members and remove them in one request; they leave the list when
 * the reply comes in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Web.Script.Serialization;
using System.Windows;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class GroupMembersDialog : Window
    {
        private OnlineSearchGroupItem _group;
        /// <summary>
        /// Bound to the list box in Loaded; holds every member name except the owner's, each at
        /// most once, and names leave it only after the portal accepts their removal.
        /// </summary>
        private ObservableCollection<string> _members = new ObservableCollection<string>();

        public GroupMembersDialog(OnlineSearchGroupItem group)
        {
            InitializeComponent();
            _group = group;

            this.FlowDirection = MapCenterEnvironment.FlowDirection;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.Loaded += new RoutedEventHandler(GroupMembersDialog_Loaded);
        }

        void GroupMembersDialog_Loaded(object sender, RoutedEventArgs e)
        {
            MembersListBox.ItemsSource = _members;
            // Only the owner may remove members, as in the share-items dialog.
            RemoveButton.IsEnabled = _group.Owner == MapCenterEnvironment.OnlineSearch.OwnerName;
            // The reply comes back to GroupMembersDialog_MembersFound.
            MapCenterEnvironment.OnlineSearch.FindGroupMembers(_group.Id, GroupMembersDialog_MembersFound);
        }

        private void GroupMembersDialog_MembersFound(object sender, DownloadStringCompletedEventArgs2 e)
        {
            OnlineGroupMembersResponse response = null;
            // A null e (nobody signed in) or a reply that isn't valid JSON throws here and is
            // caught, so the list stays empty and the owner text stays unset.
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                response = serializer.Deserialize<OnlineGroupMembersResponse>(e.Result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return;
            }

            OwnerText.Text = response.Owner;
            // Administrators are members too; the owner is shown above and cannot be removed.
            List<string> names = new List<string>();
            if (response.Admins != null)
                names.AddRange(response.Admins);
            if (response.Users != null)
                names.AddRange(response.Users);
            // For example, Owner "a", Admins ["a","b"] and Users ["b","c"] give the list "b", "c".
            foreach (string name in names)
            {
                if (name != response.Owner && !_members.Contains(name))
                    _members.Add(name);
            }
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            List<string> users = new List<string>();
            // The items are strings because the list shows _members.
            foreach (string name in MembersListBox.SelectedItems)
            {
                users.Add(name);
            }
            if (users.Count == 0)
            {
                return;
            }

            // All selected names go in one request as a comma-separated text, e.g. "b,c".
            MapCenterEnvironment.OnlineSearch.RemoveGroupMember(_group.Id, string.Join(",", users), (sender1, args) =>
            {
                // A failed or refused request removes nothing, so the list still matches the
                // portal.
                if (args.Error != null || !args.result.Success)
                {
                    return;
                }
                // The lambda uses the names captured when Remove was clicked, so it removes those
                // names even if the selection changed while the request was running.
                foreach (string name in users)
                {
                    _members.Remove(name);
                }
            });
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
