/*
 * Shows one page of online search or featured results held in an OnlineSearchResponse, with a
 * pager, a sort banner, an optional organization panel and a side panel for item details. Paging,
 * sorting, owner links and the organization-only checkbox never change the list here; each calls
 * DoSearch on the enclosing MapCenterWindow with a new query or start. The organization row height
 * and the details column width are read from and written back to MapCenterEnvironment, so they
 * carry over to later pages. The organization panel appears only for a multi-tenant portal whose
 * organization has a name, and it hides while item details are open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Win32;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// Displays the Search Results 
    /// </summary>
    public partial class FeaturedPage : Page
    {
        /// <summary>
        /// Its Query, Start, Num and Total drive paging, and Start is one-based.
        /// </summary>
        private OnlineSearchResponse _searchResult;
        private string _query;
        private int _sortType;
        private bool _featured;
        /// <summary>
        /// Set while the code itself changes LimitSearchCheckBox, so that the Checked and Unchecked
        /// handlers do not start a search.
        /// </summary>
        private bool _ignoreCheckedEvents;

        public FeaturedPage(string query, object data, int sortType, bool featured)
        {
            // Raised before InitializeComponent and cleared only at the end, because setting
            // IsChecked below fires the handlers wired in markup.
            _ignoreCheckedEvents = true;
            InitializeComponent();
            // inherit RTL or LTR from MapCenterEnvironment
            this.FlowDirection = MapCenterEnvironment.FlowDirection;
            _query = query;
            _sortType = sortType;

            _featured = featured;
            _searchResult = data as OnlineSearchResponse;
            this.Loaded += new RoutedEventHandler(FeaturedPage_Loaded);
            if (MapCenterEnvironment.OnlineSearch.Organization != null &&
                MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant &&
                string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name) == false)
            {
                // A stored height of -1 keeps the Auto row height from markup. Any other value
                // restores the height from the last drag of HSplitter.
                if ((int)MapCenterEnvironment.FeaturedOrganizationWindowHeight.Value != -1)
                {
                    this.Row1.Height = MapCenterEnvironment.FeaturedOrganizationWindowHeight;
                }
                if (MapCenterEnvironment.OnlineSearch.Organization.TheThumbnail != null)
                {
                    OrgainzationThumbnail.Source = MapCenterEnvironment.OnlineSearch.Organization.TheThumbnail;
                }
                this.OrganizationGroup.Visibility = Visibility.Visible;
                this.HSplitter.Visibility = Visibility.Visible;
                this.GroupTitleDetails.Text = MapCenterEnvironment.OnlineSearch.Organization.Name;
                this.OrganizationDesc.Text = MapCenterEnvironment.OnlineSearch.Organization.Description;
                LimitSearchCheckBox.Content = string.Format(Properties.Resources.OnlySearchOrgFormat, MapCenterEnvironment.OnlineSearch.Organization.Name);
                
                // On a featured page the limit checkbox is hidden. On a search page it shows only
                // when the organization can search public content or the user's role is
                // account_admin, and it starts from the saved OnlySearchOrg choice.
                if (featured == true)
                {
                    LimitSearchCheckBox.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (MapCenterEnvironment.OnlineSearch.Organization.CanSearchPublic == true ||
                        MapCenterEnvironment.OnlineSearch.User.Role == "account_admin")
                    {
                        LimitSearchCheckBox.Visibility = Visibility.Visible;
                        if (MapCenterEnvironment.OnlySearchOrg == true)
                        {
                            LimitSearchCheckBox.IsChecked = true;
                        }
                        else
                        {
                            LimitSearchCheckBox.IsChecked = false;
                        }
                        
                    }
                    else
                    {
                        LimitSearchCheckBox.Visibility = Visibility.Hidden;
                    }
                }
            }
            _ignoreCheckedEvents = false;
        }

        private void FeaturedPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Banner.SortUpdated += new RoutedEventHandler(Banner_SortUpdated);
            this.DataContext = _searchResult;
            this.ResultListBox.ItemsSource = _searchResult.Results;
            // Page count rounds up: Total 25 with Num 10 gives 2 full pages plus 1 for the
            // remainder, so 3. Num 0 leaves 0 pages.
            int PageCount = 0;
            if (_searchResult.Num > 0)
            {
                PageCount = _searchResult.Total / _searchResult.Num;
            }
            if (_searchResult.Num > 0 && (_searchResult.Total % _searchResult.Num) > 0)
            { PageCount += 1; }
            this.Pager.PageCount = PageCount;
            this.Pager.CurrentPage = 0;
            if (_searchResult.Num > 0)
            {
                // Turns the one-based Start into a zero-based page: Start 11 with Num 10 gives
                // page 1.
                this.Pager.CurrentPage = (_searchResult.Start - 1) / _searchResult.Num;
            }
            this.Banner.Init(_query, Properties.Resources.Search, Properties.Resources.Featured, _searchResult.NextStart, _searchResult.Total, _searchResult.Start, _sortType);
        }

        private void Pager_PageClick(object sender, PageEventArgs e)
        {
            MapCenterWindow ctrlMapCenter = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            // Turns the zero-based page back into a one-based start, so page 2 with Num 10 starts
            // at 21. The current sort choice is passed along.
            ctrlMapCenter.DoSearch(_searchResult.Query, e.Page * _searchResult.Num + 1, _featured, this.Banner.SortCombo.SelectedIndex); 
        }

        private void OwnerButton_Click(object sender, RoutedEventArgs e)
        {
            HyperlinkButton btn = sender as HyperlinkButton;
            // Builds a search for the owner name shown in the clicked link, starting at 0 and
            // passing no sort index.
            string query = "owner:" + btn.hyperlinkContentText.Text;
            MapCenterWindow ctrlMapCenter = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            ctrlMapCenter.DoSearch(query, 0, _featured);
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicking a button inside a row does not select that row. The row is selected here so
            // that SelectedItem is the clicked item.
            ListBoxItem item = Utilities.GetParentOfType<ListBoxItem>(sender as DependencyObject);
            // WPF Wrote a patch, kind of dumb we need this
            item.IsSelected = true;
            OnlineSearchItem searchResult = (OnlineSearchItem)(this.ResultListBox.SelectedItem);

            if (searchResult == null) { return; }
            this.Cursor = Cursors.Wait;

            // The hosting window is closed before the item is added to the map.
            Window win = Utilities.GetParentOfType<Window>(sender as DependencyObject);
            win.Close();
            Utilities.AddArcGISOnlineItemToDesktopApp(searchResult);
        }

        private void Details_Click(object sender, RoutedEventArgs e)
        {
            if (MapCenterEnvironment.OnlineSearch.Organization != null &&
                MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant &&
                string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name) == false)
            {
                // The organization panel and its splitter hide while details are shown; Hidden
                // keeps their row space. ItemDetailsControl_Closed shows them again under the same
                // test.
                this.OrganizationGroup.Visibility = Visibility.Hidden;
                this.HSplitter.Visibility = Visibility.Hidden;
            }
            Button btn = (Button)sender;
            ListBoxItem item = Utilities.GetParentOfType<ListBoxItem>(btn);
            // A column width of 0 means the details panel is closed. Opening it restores the width
            // last saved by Splitter_DragCompleted.
            int Width = (int)Column3.Width.Value;
            if (Width == 0)
            {
                this.Column3.Width = MapCenterEnvironment.DetailsWindowWidth;
            }
            // ItemDetailsControl is bound to ResultListBox.SelectedItem in markup, so selecting
            // the row's item is what fills the details panel.
            this.ResultListBox.SelectedItem = item.DataContext;
            this.ItemDetailsControl.Visibility = Visibility.Visible;
            this.ResultListBox.ScrollIntoView(this.ResultListBox.SelectedItem);
            this.Splitter.Visibility = Visibility.Visible;
        }


        private void ItemDetailsControl_Closed(object sender, RoutedEventArgs e)
        {
            // Width 0 closes the details column. Its last width stays in
            // MapCenterEnvironment.DetailsWindowWidth for the next open.
            this.Column3.Width = new GridLength(0);
            this.Splitter.Visibility = Visibility.Hidden;
            if (MapCenterEnvironment.OnlineSearch.Organization != null &&
                MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant &&
                string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name) == false)
            {
                this.OrganizationGroup.Visibility = Visibility.Visible;
                this.HSplitter.Visibility = Visibility.Visible;
            }
        }

        private void Splitter_H_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            MapCenterEnvironment.FeaturedOrganizationWindowHeight = this.Row1.Height;
        }


        private void Splitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            MapCenterEnvironment.DetailsWindowWidth = this.Column3.Width;
        }

        void Banner_SortUpdated(object sender, RoutedEventArgs e)
        {
            MapCenterWindow ctrlMapCenter = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            // Runs the same query again at the current Start, so a new sort keeps the page's
            // offset.
            ctrlMapCenter.DoSearch(_searchResult.Query, (int)_searchResult.Start, _featured, this.Banner.SortCombo.SelectedIndex);
        }

        private void LimitSearchCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (_ignoreCheckedEvents) { return; }
            MapCenterWindow ctrlMapCenter = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            // Saves the choice for later searches and searches the same query again from 0. The
            // box is then set back to unchecked with the handlers muted, so this page keeps
            // showing the state it was built with.
            MapCenterEnvironment.OnlySearchOrg = true;
            ctrlMapCenter.DoSearch(_query, 0, _featured, this.Banner.SortCombo.SelectedIndex);
            _ignoreCheckedEvents = true;
            LimitSearchCheckBox.IsChecked = false;
            _ignoreCheckedEvents = false;
        }
        private void LimitSearchCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_ignoreCheckedEvents) { return; }
            MapCenterWindow ctrlMapCenter = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);
            // Mirrors the Checked handler: it saves false, searches again, then restores the check
            // without firing either handler.
            MapCenterEnvironment.OnlySearchOrg = false;
            ctrlMapCenter.DoSearch(_query, 0, _featured, this.Banner.SortCombo.SelectedIndex);
            _ignoreCheckedEvents = true;
            LimitSearchCheckBox.IsChecked = true;
            _ignoreCheckedEvents = false;
        }
    }
}
