/*
 * Invites users to a group the signed-in user owns. Search looks users up by the text typed; the
 * users selected in the result are invited in one request, and the dialog closes when the portal
 * accepts it. A refused request leaves the dialog open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Input;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class InviteDialog : Window
    {
        private OnlineSearchGroupItem _group;

        public InviteDialog(OnlineSearchGroupItem group)
        {
            InitializeComponent();
            _group = group;

            this.FlowDirection = MapCenterEnvironment.FlowDirection;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            // Spaces are encoded as the other searches do.
            MapCenterEnvironment.OnlineSearch.DoUserSearch(SearchTextBox.Text.Replace("%", "%25").Replace("&", "%26").Replace("#", "%23").Replace("+", "%2B").Replace(" ", "%20"), InviteDialog_UsersFound);
        }

        private void InviteDialog_UsersFound(object sender, DownloadStringCompletedEventArgs2 e)
        {
            OnlineUserSearchResponse response = null;
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                response = serializer.Deserialize<OnlineUserSearchResponse>(e.Result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return;
            }
            UsersListBox.ItemsSource = response.Results;
        }

        private void Invite_Click(object sender, RoutedEventArgs e)
        {
            List<string> users = new List<string>();
            foreach (OnlineFindUserResponse user in UsersListBox.SelectedItems)
            {
                users.Add(user.Username);
            }
            if (users.Count == 0)
            {
                return;
            }

            Cursor oldCursor = Cursor;
            Cursor = Cursors.Wait;
            MapCenterEnvironment.OnlineSearch.InviteToGroup(_group.Id, string.Join(",", users), (sender1, args) =>
            {
                this.Cursor = oldCursor;
                if (args.Error != null || args.result == null || !args.result.Success)
                {
                    return;
                }
                DialogResult = true;
                Close();
            });
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
