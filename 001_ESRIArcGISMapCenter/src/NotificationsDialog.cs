/*
 * Collects the signed-in user's notifications, group invitations and pending membership requests
 * for their groups into one shared collection that a list box shows. Loading the window starts
 * three independent lookups, and the invitation and request branches each fan out into further
 * per-item lookups. Because items arrive in no fixed order, every callback re-sorts the whole
 * collection newest first after adding. Each item's buttons find their entry through the enclosing
 * list item's data context and remove it only once the service reports success. A template
 * selector picks each item's template by its runtime type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Web.Script.Serialization;

namespace ESRI.ArcGIS.MapCenter
{
  /// <summary>
  /// Interaction logic for NotificationsDialog.xaml
  /// </summary>
  public partial class NotificationsDialog : System.Windows.Window
  {
    /// <summary>
    /// Shared by every callback and button handler. It holds three unrelated item types, which is
    /// why both the sort key and the template choice switch on the runtime type.
    /// </summary>
    public SortableObservableCollection<Object> _messages = new SortableObservableCollection<Object>();

    public NotificationsDialog()
    {
      InitializeComponent();

      this.FlowDirection = MapCenterEnvironment.FlowDirection;
      ResizeMode = ResizeMode.NoResize;
      WindowStartupLocation = WindowStartupLocation.CenterOwner;
      // Icon setup, data binding and the online lookups all wait for the Loaded handler.
      this.Loaded += NotificationsDialog_Loaded;
    }

    private void NotificationsDialog_Loaded(object sender, RoutedEventArgs e)
    {
      // The icon resource is a GDI bitmap, so it is re-encoded as PNG into a memory stream and
      // rewound to the start before WPF decodes it as a frame.
      Bitmap bm = Properties.Resources.Email16;
      MemoryStream ms = new MemoryStream();
      bm.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
      ms.Seek(0, SeekOrigin.Begin);
      this.Icon = BitmapFrame.Create(ms);

      // Both the data context and the list source are the same collection, so items added by any
      // callback appear in the list.
      this.DataContext = _messages;
      ResultListBox.ItemsSource = _messages;

      // None of these three lookups depends on another's result; each callback adds its own kind
      // of item.
      MapCenterEnvironment.OnlineSearch.FindUserName(NotificationsDialog_FoundUserName);
      MapCenterEnvironment.OnlineSearch.FindUserNotifications(NotificationsDialog_FoundNotifications);
      MapCenterEnvironment.OnlineSearch.FindUserInvitations(NotificationsDialog_FoundInvitations);
    }

    private void NotificationsDialog_FoundUserName(object sender, FindUserNameEventArgs e)
    {
      // With no groups there are no membership requests to fetch.
      if (e.result == null || e.result.Groups == null || e.result.Groups.Count() == 0)
        return;

      foreach (OnlineSearchGroupItem group in e.result.Groups)
      {
        // Only groups reporting at least one pending application are queried. The group travels as
        // user state so the callback can attach it to each application.
        if (group.UserMembership.Applications > 0)
        {
          MapCenterEnvironment.OnlineSearch.FindGroupApplications(group.Id, NotificationsDialog_FoundGroupApplications, group);
        }
      }
    }

    private void NotificationsDialog_FoundGroupApplications(object sender, DownloadStringCompletedEventArgs2 e)
    {
      if (e == null)
        return;

      OnlineGroupApplicationsResponse response = null;
      try
      {
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        response = serializer.Deserialize<OnlineGroupApplicationsResponse>(e.Result);

        // An empty list returns before anything is added or sorted.
        if (response.Applications == null || response.Applications.Count() == 0)
          return;
      }
      catch (Exception ex)
      {
        // A response that fails to deserialize is only traced, and nothing is added.
        Trace.WriteLine(ex.Message);
        return;
      }

      foreach (OnlineGroupApplication application in response.Applications)
      {
        // Stored on each application because the approve and deny handlers need the group id.
        application.Group = (OnlineSearchGroupItem)e.UserState;
        // Each applicant gets a separate name lookup that carries the application as data. The
        // application is listed only once that lookup returns a result.
        MapCenterEnvironment.OnlineSearch.FindUserName(application.Username, NotificationsDialog_FoundApplicationUserName, application);
      }
    }

    private void NotificationsDialog_FoundApplicationUserName(object sender, FindUserNameEventArgs e)
    {
      if (e.result == null)
        return;

      OnlineGroupApplication application = (OnlineGroupApplication)e.Data;

      application.FullUsername = e.result.FullName;
      // The organization id is null when the search has no organization.
      application.Organization = MapCenterEnvironment.OnlineSearch.Organization == null ? null : MapCenterEnvironment.OnlineSearch.Organization.Id;
      
      _messages.Add(application);
      
      // The key selector maps each item to its Received string, and the comparer orders those
      // strings newest first.
      _messages.Sort(msg => Received(msg), new sortReceivedHelper());
    }

    private void NotificationsDialog_FoundNotifications(object sender, DownloadStringCompletedEventArgs2 e)
    {
      if (e == null)
        return;

      OnlineUserNotificationResponse response = null;
      try
      {
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        response = serializer.Deserialize<OnlineUserNotificationResponse>(e.Result);

        if (response.Notifications == null || response.Notifications.Count() == 0)
          return;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.Message);
        return;
      }

      foreach (OnlineUserNotificationItem notificationItem in response.Notifications)
      {
        _messages.Add(notificationItem);
      }

      _messages.Sort(msg => Received(msg), new sortReceivedHelper());
    }

    private void NotificationsDialog_FoundInvitations(object sender, DownloadStringCompletedEventArgs2 e)
    {
      if (e == null)
        return;

      OnlineUserInvitationsResponse response = null;
      try
      {
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        response = serializer.Deserialize<OnlineUserInvitationsResponse>(e.Result);

        if (response.UserInvitations == null || response.UserInvitations.Count() == 0)
          return;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.Message);
        return;
      }

      foreach (OnlineUserInvitationItem invitationItem in response.UserInvitations)
      {
        // Each invitation summary is expanded by a second request per group. The fuller response,
        // not the summary, is what gets listed.
        MapCenterEnvironment.OnlineSearch.FindUserInvitation(invitationItem.GroupId, NotificationsDialog_FoundInvitation, invitationItem.GroupId);
      }
    }

    private void NotificationsDialog_FoundInvitation(object sender, DownloadStringCompletedEventArgs2 e)
    {
      if (e == null)
        return;
      
      OnlineUserInvitationResponse response = null;
      try
      {
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        response = serializer.Deserialize<OnlineUserInvitationResponse>(e.Result);

        if (response == null)
          return;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.Message);
        return;
      }

      _messages.Add(response);

      _messages.Sort(msg => Received(msg), new sortReceivedHelper());
    }
    
    /// <summary>
    /// Compares two Received strings by reading their first ten characters as a whole number.
    /// </summary>
    private class sortReceivedHelper : IComparer<Object>
    {
      public int Compare(Object a, Object b)
      {
        // Both arguments are key strings from Received, not the list items themselves.
        string a_recv = (string)a;
        string a_timestamp = a_recv.Substring(0, 10);
        long a_time = long.Parse(a_timestamp);

        string b_recv = (string)b;
        string b_timestamp = b_recv.Substring(0, 10);
        long b_time = long.Parse(b_timestamp);

        // The order is reversed, so the later time comes first. For a_time 1400000005 and b_time
        // 1400000000 the result is -1, and a is placed before b.
        if (a_time < b_time)
          return 1;
        else if (a_time == b_time)
          return 0;
        else
          return -1;
      }
    }

    /// <summary>
    /// Sort key for the mixed collection. Each supported type supplies its own Received string, and
    /// any other object yields an empty string.
    /// </summary>
    private string Received(Object item)
    {
      if (item is OnlineUserNotificationItem)
        return ((OnlineUserNotificationItem)item).Received;
      else if (item is OnlineUserInvitationResponse)
        return ((OnlineUserInvitationResponse)item).Received;
      else if (item is OnlineGroupApplication)
        return ((OnlineGroupApplication)item).Received;
      return "";
    }

    private void OnCancelClick(object sender, RoutedEventArgs e)
    {
      Close();
    }

    private void DeleteButton_Click(object sender, RoutedEventArgs e)
    {
      Button button = (Button)sender;
      ListBoxItem lbi = Utilities.GetParentOfType<ListBoxItem>(button);
      // The template selector gives this button only to notifications, so the enclosing list
      // item's data context is the notification itself.
      OnlineUserNotificationItem item = (OnlineUserNotificationItem)lbi.DataContext;

      MapCenterEnvironment.OnlineSearch.DeleteNotification(item, (object sender1, DeleteNotificationEventArgs args) =>
      {
        // On an error or an unsuccessful result, the entry stays in the list.
        if (args.Error != null || !args.result.Success)
          return;

        _messages.Remove(item);
      });
    }

    private void Approve_App_Button_Click(object sender, RoutedEventArgs e)
    {
      Button button = (Button)sender;
      ListBoxItem lbi = Utilities.GetParentOfType<ListBoxItem>(button);
      OnlineGroupApplication item = (OnlineGroupApplication)lbi.DataContext;

      // Passing true approves the applicant, who is identified by group id and username; the deny
      // handler passes false.
      MapCenterEnvironment.OnlineSearch.RespondToApplication(item.Group.Id, item.Username, true, (object sender1, AnsweredMessageEventArgs args) =>
      {
        if (args.Error != null || !args.result.Success)
          return;

        // The entry is removed only after the service confirms the answer.
        _messages.Remove(item);
      });
    }

    private void Deny_App_Button_Click(object sender, RoutedEventArgs e)
    {
      Button button = (Button)sender;
      ListBoxItem lbi = Utilities.GetParentOfType<ListBoxItem>(button);
      OnlineGroupApplication item = (OnlineGroupApplication)lbi.DataContext;

      // Same request as approval but with false, so the applicant is rejected.
      MapCenterEnvironment.OnlineSearch.RespondToApplication(item.Group.Id, item.Username, false, (object sender1, AnsweredMessageEventArgs args) =>
      {
        if (args.Error != null || !args.result.Success)
          return;

        _messages.Remove(item);
      });
    }

    private void Join_Button_Click(object sender, RoutedEventArgs e)
    {
      Button button = (Button)sender;
      ListBoxItem lbi = Utilities.GetParentOfType<ListBoxItem>(button);
      OnlineUserInvitationResponse item = (OnlineUserInvitationResponse)lbi.DataContext;

      // The answer is keyed by the group id from the full invitation response, and true accepts.
      MapCenterEnvironment.OnlineSearch.RespondToInvitation(item.Group.Id, true, (object sender1, AnsweredMessageEventArgs args) =>
      {
        if (args.Error != null || !args.result.Success)
          return;

        _messages.Remove(item);
      });
    }

    private void Decline_Invite_Button_Click(object sender, RoutedEventArgs e)
    {
      Button button = (Button)sender;
      ListBoxItem lbi = Utilities.GetParentOfType<ListBoxItem>(button);
      OnlineUserInvitationResponse item = (OnlineUserInvitationResponse)lbi.DataContext;

      // Passing false declines the invitation; a successful reply removes it from the list.
      MapCenterEnvironment.OnlineSearch.RespondToInvitation(item.Group.Id, false, (object sender1, AnsweredMessageEventArgs args) =>
      {
        if (args.Error != null || !args.result.Success)
          return;

        _messages.Remove(item);
      });
    }
  }

  #region MessageTemplateSelector
  /// <summary>
  /// Maps each list item to a template by runtime type, matching the three kinds the dialog adds.
  /// </summary>
  public class MessageTemplateSelector : DataTemplateSelector
  {
    // These DataTemplates are filled in by resources of the same name in NotificationsDialog.xaml.

    public DataTemplate NotificationsTemplate { get; set; }
    public DataTemplate InvitationTemplate { get; set; }
    public DataTemplate ApplicationTemplate { get; set; }

    // This method is called once per item in the Items list.
    // The item parameter gives you a reference to the business
    // object being templated, and the container parameter
    // gives you a reference to the parent container where
    // the DataTemplate will be applied. Most applications do
    // not use the container parameter.
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // Null input, like any unrecognized type, gets no template from this selector.
      if (item == null)
      {
        return null;
      }
      else if (item is OnlineUserNotificationItem)
      {
        return NotificationsTemplate;
      }
      else if (item is OnlineUserInvitationResponse)
      {
        return InvitationTemplate;
      }
      else if (item is OnlineGroupApplication)
      {
        return ApplicationTemplate;
      }
      else
      {
        return null;
      }
    }
  }
  #endregion

  /// <summary>
  /// Routed event arguments carrying a search string and flags for whether to search data, groups
  /// or both.
  /// </summary>
  public class SearchEventArgs : RoutedEventArgs
  {
    public string SearchString { get; set; }
    public bool SearchData { get; set; }
    public bool SearchGroups { get; set; }
    public SearchEventArgs(System.Windows.RoutedEvent eventId, string searchString, bool searchData, bool searchGroups)
    {
      // The routed event is set here, so the caller chooses which event these arguments belong to.
      RoutedEvent = eventId;
      SearchString = searchString;
      SearchData = searchData;
      SearchGroups = searchGroups;
    }
  }
}
