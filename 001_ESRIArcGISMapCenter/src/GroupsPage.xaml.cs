/*
 * Shows one page of group search results and turns user actions on it into new searches or
 * navigation. The constructor keeps the query text and the search response, then sets up the
 * organization-only check box. The Loaded handler binds the results and works out the pager and
 * banner values from the response. Pager clicks, owner links and check box toggles ask the
 * enclosing MapCenterWindow to run a new group search. Details clicks and double-clicks navigate
 * its search frame to a GroupDetailsPage. _ignoreCheckedEvents is shared by the constructor and
 * both check box handlers so that setting IsChecked in code does not start a search.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

using System.Net.Sockets;

namespace ESRI.ArcGIS.MapCenter
{
  public partial class GroupsPage : Page
  {
    /// <summary>
    /// Cast with "as", so it is null when the data passed in is of another type.
    /// </summary>
    private OnlineSearchGroupsResponse _searchResult;
    private String _query;
    /// <summary>
    /// While true, the Checked and Unchecked handlers return at once.
    /// </summary>
    private bool _ignoreCheckedEvents;

    public GroupsPage(string query, object data)
    {
      // Set before InitializeComponent so that no check box event raised while the page is built
      // or while IsChecked is set below can start a search.
      this._ignoreCheckedEvents = true;

      InitializeComponent();

      this.FlowDirection = MapCenterEnvironment.FlowDirection;
      this._query = query;
      this._searchResult = (data as OnlineSearchGroupsResponse);
      this.Loaded += new RoutedEventHandler(GroupsPage_Loaded);

      Organization org = MapCenterEnvironment.OnlineSearch.Organization;
      // The check box is only configured for a multi-tenant organization that has a name.
      if ((org != null) && (org.PortalMode == PortalMode.MultiTenant) && (!String.IsNullOrEmpty(org.Name)))
      {
        this.LimitSearchCheckBox.Content = String.Format(Properties.Resources.OnlySearchOrgFormat, org.Name);
        // It is shown only if the organization can search public content or the user's role is
        // "account_admin"; otherwise it is collapsed.
        if ((org.CanSearchPublic) || (MapCenterEnvironment.OnlineSearch.User.Role == "account_admin"))
        {
          this.LimitSearchCheckBox.Visibility = System.Windows.Visibility.Visible;
          if (MapCenterEnvironment.OnlyGroupSearchOrg)
            this.LimitSearchCheckBox.IsChecked = true;
          else
            this.LimitSearchCheckBox.IsChecked = false;
        }
        else
          this.LimitSearchCheckBox.Visibility = System.Windows.Visibility.Collapsed;
      }
      this._ignoreCheckedEvents = false;
    }

    void GroupsPage_Loaded(object sender, RoutedEventArgs e)
    {
      // Set the user controls data context
      DataContext = _searchResult;

      // Associate the item source with the results to be displayed
      ResultListBox.ItemsSource = _searchResult.Results;

      // Set up the pager
      int total = 0;
      // Page count is Total divided by Num, rounded up: Total 25 and Num 10 give 2, plus 1 for the
      // remainder of 5, so 3 pages. Num 0 leaves 0 pages.
      if (_searchResult.Num>0)
        total = _searchResult.Total / _searchResult.Num;
      if ((_searchResult.Num>0)&&((_searchResult.Total % _searchResult.Num) > 0))
        total++;
      Pager.PageCount = total;
      Pager.CurrentPage = 0;
      // Start is one-based and the pager is zero-based: Start 11 with Num 10 gives page (11 - 1) /
      // 10 = 1.
      if (_searchResult.Num>0)
        Pager.CurrentPage = (_searchResult.Start - 1) / _searchResult.Num;

      // Determine whether to display a "Next" link to continue searching
      int nextStart = _searchResult.NextStart;
      int currentNum = _searchResult.Start;
      // A NextStart of 0 is passed to the banner as -1, and the start passed with it is one
      // higher.
      if (nextStart == 0)
      {
        nextStart = -1;
        currentNum++;
      }

      // set the page banner
      string t = Properties.Resources.GroupSearch;
      Banner.Init(this._query, t, Properties.Resources.MyGroups, nextStart, _searchResult.Total, currentNum, -1);
    }

    private void Pager_PageClick(object sender, PageEventArgs e)
    {
      MapCenterWindow parentWin = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
      // Turns the zero-based page into a one-based start: page 2 with Num 10 searches from 21.
      parentWin.DoGroupSearch(this._searchResult.Query, (e.Page * this._searchResult.Num) + 1);
    }

    private void OwnerButton_Click(object sender, RoutedEventArgs e)
    {
      // Get the owner and launch a new search
      HyperlinkButton ownerButton = sender as HyperlinkButton;
      // Builds an owner query from the text the link shows, for example "owner:" followed by the
      // owner's name.
      string query = "owner:" + ownerButton.hyperlinkContentText.Text;
      MapCenterWindow parentWin = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
      parentWin.DoGroupSearch(query, 0);
    }

    private void Details_Click(object sender, RoutedEventArgs e)
    {
      Button detailsButton = (Button)sender;
      // Selects the row that holds the clicked button, so the details page gets that row's group
      // even if another row was selected.
      ListBoxItem container = Utilities.GetParentOfType<ListBoxItem>(detailsButton);
      this.ResultListBox.SelectedItem = container.DataContext;
      OnlineSearchGroupItem selectedGroup = (OnlineSearchGroupItem)this.ResultListBox.SelectedItem;
      MapCenterWindow parentPage = Utilities.GetParentOfType<MapCenterWindow>(this);
      // The full result list goes with the selected group.
      GroupDetailsPage detailsPage = new GroupDetailsPage(_query, selectedGroup, _searchResult.Results);
      parentPage.searchFrame.NavigationService.Navigate(detailsPage);
    }

    private void ResultListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Uses whatever row the double-click left selected.
      OnlineSearchGroupItem selectedGroup = (OnlineSearchGroupItem)this.ResultListBox.SelectedItem;
      MapCenterWindow parentPage = Utilities.GetParentOfType<MapCenterWindow>(this);
      GroupDetailsPage detailsPage = new GroupDetailsPage(_query, selectedGroup, _searchResult.Results);
      parentPage.searchFrame.NavigationService.Navigate(detailsPage);
    }

    private void LimitSearchCheckBox_Checked(object sender, RoutedEventArgs e)
    {
      if (this._ignoreCheckedEvents)
        return;
      MapCenterWindow parentWin = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
      // Stores the choice where the next search and the next GroupsPage read it, then searches
      // again from start 0.
      MapCenterEnvironment.OnlyGroupSearchOrg = true;
      parentWin.DoGroupSearch(_query, 0);
      // Reset the check box without searching again
      this._ignoreCheckedEvents = true;
      this.LimitSearchCheckBox.IsChecked = false;
      this._ignoreCheckedEvents = false;
    }

    private void LimitSearchCheckBox_Unchecked(object sender, RoutedEventArgs e)
    {
      if (this._ignoreCheckedEvents)
        return;
      MapCenterWindow parentWin = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
      // Mirrors the Checked handler with the opposite setting.
      MapCenterEnvironment.OnlyGroupSearchOrg = false;
      parentWin.DoGroupSearch(_query, 0);
      // Reset the check box without searching again
      this._ignoreCheckedEvents = true;
      this.LimitSearchCheckBox.IsChecked = true;
      this._ignoreCheckedEvents = false;
    }
  }
}
