/*
 * Searches a portal for items and groups and shows the results as pages in a navigation frame. The
 * constructor stores the accepted item types, and a query filter built from them, in the shared
 * MapCenterEnvironment. On load, the window creates the OnlineSearch client and fetches the
 * organization; that callback refreshes the sign-in controls and loads featured content. Searches,
 * button clicks and sign-in changes start asynchronous requests whose completion handlers
 * deserialize JSON and navigate searchFrame to a FeaturedPage, GroupsPage or MyContentPage.
 * Separately, an update check limited by a per-user registry timestamp downloads a version file
 * and may download and open a newer add-in package.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using ESRI.ArcGIS.SystemUI;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Net;
using System.Globalization;

namespace ESRI.ArcGIS.MapCenter
{
	/// <summary>
	/// Interaction logic for MapCenterWindow.xaml
	/// </summary>
	public partial class MapCenterWindow : Window
	{
		/// <summary>
		/// Running total of notifications, invitations and groups with pending applications.
		/// UpdateSignInControls resets it, and each of the three callbacks it starts adds its own
		/// share, so the tooltip shows the full sum only after all three have completed. A value of
		/// zero also makes the notifications button do nothing.
		/// </summary>
		private int _totalMessages = 0;
		/// <summary>
		/// Sort code from the latest DoSearch call (0 none, 1 rating, 2 views, 3 modified, 4 type,
		/// 5 title), handed to the FeaturedPage built when that search's results arrive.
		/// </summary>
		private int _sortType = 0;
		/// <summary>
		/// Set by sign-out so that the next frame navigation of any kind drops all back history;
		/// searchFrame_Navigated resets it after one use.
		/// </summary>
		private bool _clearBackEntries = false;
		/// <summary>
		/// Backing field of ShowMapsAndData. When false, the window relabels buttons for data and
		/// marks returned items and groups as not editable or manageable.
		/// </summary>
		private bool _showMapsAndData = false;
		/// <summary>
		/// Featured-items id of the organization's featured group; when it is present, featured
		/// content is loaded through related items instead of a group search.
		/// </summary>
		private string _featuredItemsId = null;

		/// <summary>
		/// COM interface obtained by casting the single sign-on object; ShowProxyDialog calls its
		/// InitProxy method before any portal request is made.
		/// </summary>
		[ComImport]
		[Guid("BCFB3014-6FEE-41fb-9E28-323CA3E37818"), ComVisible(true),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		EditorBrowsable(EditorBrowsableState.Never)]
		internal interface ISyncProxyAdmin
		{
			void InitProxy();
		}

		/// <summary>
		/// validTypes lists the item type names the window accepts; SetupDataFilter turns them into
		/// both the lowercase ValidTypes list and the DataFilter query clause before Loaded runs.
		/// </summary>
		public MapCenterWindow (List<string> validTypes)
		{
			InitializeComponent();

            this.FlowDirection = MapCenterEnvironment.FlowDirection;

			this.ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;
			this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			this.WindowStyle = System.Windows.WindowStyle.ToolWindow;
			this.Title = "";

			MapCenterEnvironment.DetailsWindowWidth = new GridLength(420);
			MapCenterEnvironment.GroupDetailsWindowHeight = new GridLength(0);
			MapCenterEnvironment.FeaturedOrganizationWindowHeight = new GridLength(-1);

			// The filter must be in place before any search, because every DoSearch call appends
			// MapCenterEnvironment.DataFilter to its query.
			SetupDataFilter(validTypes);
			this.Loaded += MapCenterWindow_Loaded;
			this.Unloaded += MapCenterWindow_Unloaded;
		}

		/// <summary>
		/// Builds an OR-joined clause. For example, ["Web Map","Layer Package"] gives (type:"Web
		/// Map"-type:"web mapping application" OR type:"Layer Package"), because the first type
		/// opens the parenthesis and each later type is prefixed with " OR ".
		/// </summary>
		private void SetupDataFilter(List<string> validTypes)
		{
			// Lowercased copies are stored for type matching, while the query text below keeps
			// each type's original casing.
			List<string> lower_validTypes = new List<string>();
			foreach (string type in validTypes)
				lower_validTypes.Add(type.ToLower());
			MapCenterEnvironment.ValidTypes = lower_validTypes;

			string filter = "";
			foreach (string type in validTypes)
			{
				if (string.IsNullOrEmpty(filter))
				{
					filter = "(";
				}
				else
				{
					filter += " OR ";
				}
				filter += "type:\"" + type + "\"";
                // The match is case-insensitive, and the exclusion is appended directly after the
                // closing quote, with no space or operator.
                if (string.Compare(type, "web map", true) == 0)
                {
                    filter += "-type:\"web mapping application\"";
                }
			}

			// An empty type list leaves the filter as an empty string, with no parentheses.
			if (!string.IsNullOrEmpty(filter))filter += ")";
			MapCenterEnvironment.DataFilter = filter;
		}

		/// <summary>
		/// Each write is copied to MapCenterEnvironment. Loaded reads this value once to relabel
		/// the search and content buttons, so it must be set before the window loads for those
		/// labels to change.
		/// </summary>
		public bool ShowMapsAndData
		{
			set
			{
				_showMapsAndData = value;
				MapCenterEnvironment.ShowMapsAndData = value;
			}
			get
			{
				return _showMapsAndData;
			}
		}

		/// <summary>
		/// Order matters. The proxy is set up first, then the OnlineSearch client that every later
		/// call uses is created, then the search box is wired up. Sign-in and featured content wait
		/// for the organization callback, while the update check starts at once.
		/// </summary>
		void MapCenterWindow_Loaded(object sender, RoutedEventArgs e)
		{
			ShowProxyDialog();
			// Online search
			MapCenterEnvironment.OnlineSearch = new OnlineSearch(this.Dispatcher, MapCenterSharedEnvironment.Instance.Certificate);

			// The loading indicator belongs to the search text box's control template, so it is
			// looked up by name in that template and shared through the environment.
			Border searchLoadingItem = searchBox.SearchTextBox.Template.FindName("loadingText", searchBox.SearchTextBox) as Border;
			MapCenterEnvironment.SearchLoadingItem = searchLoadingItem;

			searchBox.Search += OnSearch;
			searchFrame.Navigated += searchFrame_Navigated;

			if (ShowMapsAndData == false)
			{
				searchBox.SearchData.Content = MapCenter.Properties.Resources.Data;
				MyMapsButton.Content = MapCenter.Properties.Resources.MyData;
			}

			// ShowFeaturedContent needs Organization, so it and the sign-in refresh run only after
			// the organization request completes.
			MapCenterEnvironment.OnlineSearch.GetOrganization(ex =>
			{
				{
					UpdateSignInControls();
					ShowFeaturedContent();

					// A banner is loaded only when an organization exists and its portal name
					// differs, case-insensitively, from the literal compared here; the image URL
					// comes from the single sign-on object.
					if (MapCenterEnvironment.OnlineSearch.Organization != null && string.Compare(MapCenterEnvironment.OnlineSearch.Organization.PortalName, "ArcGIS Online", true) != 0)
					{
						IArcGISPortal portal = new ArcGISSingleSignonClass();
						string url = portal.BannerImageUrl;

						if (!string.IsNullOrEmpty(url))
						{
                            // Without IWA, the image loads straight from the URL. With IWA, it is
                            // downloaded through a WebClient that carries the search client's
                            // certificate and credentials, then decoded from the bytes. A failed
                            // download leaves the logo unchanged.
                            if (MapCenterEnvironment.OnlineSearch.AuthenticationScheme != PortalAuthenticationScheme.IWA)
                            {
                                LogoImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(url));
                            }
                            else
                            {
                                WebClient webClient = MapCenterEnvironment.OnlineSearch.GetWebClient(MapCenterEnvironment.OnlineSearch.Certificate, MapCenterEnvironment.OnlineSearch.Credentials);
                                webClient.Headers.Add("user-agent", "ArcGIS Desktop");
                                webClient.Encoding = System.Text.Encoding.UTF8;
                                webClient.DownloadDataCompleted += (s, e1) =>
                                {
                                    if (e1.Error == null)
                                    {
                                        LogoImage.Source = Utilities.createBitmap(new MemoryStream(e1.Result));
                                    }
                                };
                                webClient.DownloadDataAsync(new Uri(url));
                            }
						}
					}
				}
			});

			CheckForNewVersion();
		}

		/// <summary>
		/// Detaches the two handlers that Loaded attached.
		/// </summary>
		void MapCenterWindow_Unloaded(object sender, RoutedEventArgs e)
		{
			searchBox.Search -= OnSearch;
			searchFrame.Navigated -= searchFrame_Navigated;
		}

		/// <summary>
		/// This function displays a proxy dialog window if proxy can't be connected to automatically
		/// </summary>
		private void ShowProxyDialog()
		{
			// The sign-on object is cast to the COM interface so that its proxy setup runs before
			// Loaded creates the search client.
			IArcGISSingleSignon sso = new ArcGISSingleSignonClass();
			ISyncProxyAdmin obj = sso as ISyncProxyAdmin;

			obj.InitProxy();
		}

		/// <summary>
		/// Runs after every frame navigation. When sign-out has set the flag, it removes all back
		/// entries so Back cannot return to pages shown before sign-out, then clears the flag.
		/// </summary>
		void searchFrame_Navigated(object sender, NavigationEventArgs e)
		{
			if (_clearBackEntries)
			{
				while (searchFrame.NavigationService.CanGoBack)
				{
					searchFrame.NavigationService.RemoveBackEntry();
				}
				_clearBackEntries = false;
			}
		}

		/// <summary>
		/// Empty text is ignored without a message, and any asterisk is rejected with a warning.
		/// Otherwise a data or group search starts at index 0.
		/// </summary>
		private void OnSearch(object sender, System.Windows.RoutedEventArgs e) 
		{
			SearchEventArgs arg = ((SearchEventArgs)(e));

			if (string.IsNullOrEmpty(arg.SearchString))
			{
				return;
			}

			if (arg.SearchString.Contains('*'))
			{
				System.Windows.MessageBox.Show(this, MapCenter.Properties.Resources.NoWildcards, MapCenter.Properties.Resources.Search, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
				return;
			}

			// SearchData is the data/groups toggle in the search box; start index 0 marks a new
			// search, so the called method rewrites the search box state.
			if (arg.SearchData == true)
			{
				DoSearch(arg.SearchString, 0, false);
			}
			else
			{
				DoGroupSearch(arg.SearchString, 0);
			}
		}

		#region People

		/// <summary>
		/// Resets the count, then starts three independent lookups whose handlers may finish in any
		/// order, each adding to _totalMessages.
		/// </summary>
		public void UpdateSignInControls()
		{
			_totalMessages = 0;
			MapCenterEnvironment.OnlineSearch.FindUserName(MapCenter_FoundUserName);
			MapCenterEnvironment.OnlineSearch.FindUserNotifications(MapCenter_FoundNotifications);
			MapCenterEnvironment.OnlineSearch.FindUserInvitations(MapCenter_FoundInvitations);
		}

		/// <summary>
		/// Null event args, a parse failure or an empty notification list leave both the count and
		/// the button unchanged; parse errors only go to Trace.
		/// </summary>
		private void MapCenter_FoundNotifications(object sender, DownloadStringCompletedEventArgs2 e)
		{
			if (e == null)
				return;

			OnlineUserNotificationResponse userResult = null;
			try
			{
				JavaScriptSerializer jos = new JavaScriptSerializer();
				userResult = jos.Deserialize<OnlineUserNotificationResponse>(e.Result);

				if (userResult.Notifications == null || userResult.Notifications.Count() == 0)
					return;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return;
			}

			// Adds rather than assigns, because invitations and group applications share the same
			// total.
			_totalMessages += userResult.Notifications.Count();
			MyNotificationsButton.ToolTip = string.Format(MapCenter.Properties.Resources.Notifications, _totalMessages);
			MyNotificationsButton.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Mirrors the notifications handler for invitations, adding their count to the shared
		/// total.
		/// </summary>
		private void MapCenter_FoundInvitations(object sender, DownloadStringCompletedEventArgs2 e)
		{
			if (e == null)
				return;

			OnlineUserInvitationsResponse userResult = null;
			try
			{
				JavaScriptSerializer jos = new JavaScriptSerializer();
				userResult = jos.Deserialize<OnlineUserInvitationsResponse>(e.Result);

				if (userResult.UserInvitations == null || userResult.UserInvitations.Count() == 0)
					return;
			}
			catch (System.Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return;
			}

			_totalMessages += userResult.UserInvitations.Count();
			MyNotificationsButton.ToolTip = string.Format(MapCenter.Properties.Resources.Notifications, _totalMessages);
			MyNotificationsButton.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// An empty full name is treated as signed out and changes nothing. Otherwise Sign in is
		/// hidden, Sign out is shown only under built-in authentication, and the groups button
		/// matching the current mode is shown.
		/// </summary>
		private void MapCenter_FoundUserName(object sender, FindUserNameEventArgs e)
		{
			UserName.Text = MapCenterEnvironment.OnlineSearch.FullUserName;

			if (!string.IsNullOrEmpty(UserName.Text))
			{
				Signin.Visibility = Visibility.Collapsed;

				if (MapCenterEnvironment.OnlineSearch.AuthenticationScheme == PortalAuthenticationScheme.Builtin)
				{
					Signout.Visibility = Visibility.Visible;
				}
				else
				{
					Signout.Visibility = Visibility.Collapsed;
				}
				UserName.Visibility = Visibility.Visible;
				if (ShowMapsAndData)
				{
					MyGroupsButton.Visibility = Visibility.Visible;
				}
				else
				{
					MyGroupsButtonAddData.Visibility = Visibility.Visible;
				}
				MyMapsButton.Visibility = Visibility.Visible;

				// Counts groups that have at least one pending application, not the applications
				// themselves: two groups with 3 and 0 applications add 1.
				if (e.result.Groups != null)
				{
					int totalRequests = 0;
					foreach (OnlineSearchGroupItem group in e.result.Groups)
					{
						if (group.UserMembership.Applications > 0)
							totalRequests++;
					}

					if (totalRequests > 0)
					{
						_totalMessages += totalRequests;
						MyNotificationsButton.ToolTip = string.Format(MapCenter.Properties.Resources.Notifications, _totalMessages);
						MyNotificationsButton.Visibility = Visibility.Visible;
					}
				}
			}
		}

		#endregion // People

		#region Featured Maps

		/// <summary>
		/// Without an organization nothing happens. Otherwise the organization's featured-group
		/// query is run, and MapCenter_DownloadFeaturedGroupCompleted handles the result.
		/// </summary>
		private void ShowFeaturedContent()
		{
			if (MapCenterEnvironment.OnlineSearch.Organization == null)
				return;

			UpdateSearchString();

			MapCenterEnvironment.OnlineSearch.DoGroupSearch(MapCenterEnvironment.OnlineSearch.Organization.FeaturedItemsGroupQuery, MapCenter_DownloadFeaturedGroupCompleted);
		}

		/// <summary>
		/// The "Search..." hint appears only for a named multi-tenant organization; otherwise the
		/// hint is empty.
		/// </summary>
		private void UpdateSearchString()
		{
			if (MapCenterEnvironment.OnlineSearch.Organization != null && MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant && !string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name))
				searchBox.SetDefaultText(MapCenter.Properties.Resources.Search + "...");
			else
				searchBox.SetDefaultText("");
		}

		/// <summary>
		/// Acts only when exactly one group comes back; zero or several groups, or a parse error,
		/// leave the frame unchanged.
		/// </summary>
		private void MapCenter_DownloadFeaturedGroupCompleted(object sender, DownloadStringCompletedEventArgs2 e)
		{
			OnlineSearchGroupsResponse result = null;
			try
			{
				JavaScriptSerializer jss = new JavaScriptSerializer();
				result = jss.Deserialize<OnlineSearchGroupsResponse>(e.Result);
			}
			catch (System.Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return;
			}

			if (result != null && result.Results != null && result.Results.Count == 1)
			{
				_featuredItemsId = result.Results[0].FeaturedItemsId;

				// Without a featured-items id, the group's own items are searched newest first
				// (sort 3) as featured results. The box is cleared afterwards because DoSearch
				// with start 0 writes "group:<id>" into it.
				if (_featuredItemsId == null)
				{
					string featuredQuery = "group:" + result.Results[0].Id;
					DoSearch(featuredQuery, 0, true, 3);
					searchBox.ClearSearch();
				}
                else
                    ShowFeaturedContentWithFeaturedItemsId();
			}
		}

        /// <summary>
        /// Requests the items linked forward from the featured-items id through the named
        /// relationship, and clears the search box.
        /// </summary>
        private void ShowFeaturedContentWithFeaturedItemsId()
        {
            if (_featuredItemsId == null)
                return;

            MapCenterEnvironment.OnlineSearch.GetRelatedItems(_featuredItemsId,
                "FeaturedItems2Item", "forward", MapCenter_DownloadFeaturedRelItemsCompleted);

            searchBox.ClearSearch();
        }

		/// <summary>
		/// Keeps only related items of valid types, sorts them newest first, and wraps them in a
		/// hand-built OnlineSearchResponse whose counts come from the filtered list. The same
		/// FeaturedPage used for search results can then show it.
		/// </summary>
		private void MapCenter_DownloadFeaturedRelItemsCompleted(object sender, DownloadStringCompletedEventArgs2 e)
		{
			RelatedItemsResult result = null;
			try
			{
				JavaScriptSerializer jss = new JavaScriptSerializer();
				result = jss.Deserialize<RelatedItemsResult>(e.Result);
			}
			catch (System.Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return;
			}

			if (result != null && result.RelatedItems != null)
			{
				SortableObservableCollection<OnlineSearchItem> goodItems = new SortableObservableCollection<OnlineSearchItem>();

				foreach (OnlineSearchItem item in result.RelatedItems)
				{
					if (Utilities.IsValidItem(item.Type))
						goodItems.Add(item);
				}
				goodItems.Sort(item => item.Modified, ListSortDirection.Descending);

				OnlineSearchResponse searchResult = new OnlineSearchResponse()
				{
					NextStart = -1,
					Num = goodItems.Count,
					Query = "",
					Results = goodItems,
					Start = 1,
					Total = goodItems.Count
				};
				FeaturedPage fp = new FeaturedPage(searchBox.SearchString(), searchResult, -1, true);
				searchFrame.NavigationService.Navigate(fp);
			}
		}

		#endregion // Featured Maps

		#region Search Maps

		/// <summary>
		/// Runs the search with sort code 0, which adds no sort parameters.
		/// </summary>
		public void DoSearch(string searchText, int startIndex, bool featured)
		{
			DoSearch(searchText, startIndex, featured, 0);
		}

		/// <summary>
		/// Builds the query in stages: escape the text, add the data filter, add or remove the
		/// organization restriction, add paging and size, then add sort. Start index 0 means a new
		/// search, so the text is written into the box and the data toggle is selected.
		/// </summary>
		public void DoSearch(string searchText, int startIndex, bool featured, int sort)
		{
			if (startIndex == 0)
			{
				searchBox.SearchTextBox.Text = searchText;
				searchBox.SearchData.IsChecked = true;
			}

			// Only these five characters are escaped. % goes first so that the % signs produced by
			// later replacements are not escaped again. For example, "a b&c" becomes "a%20b%26c".
			string query = searchText.Replace("%", "%25").Replace("&", "%26").Replace("#", "%23").Replace("+", "%2B").Replace(" ", "%20");

			// The filter gets an " AND " prefix and is space-encoded to match the escaped query,
			// so a query that already contains it is not wrapped twice. For example, "roads" with
			// filter (type:"Layer") becomes (roads)%20AND%20(type:"Layer").
			string filterQuery = MapCenterEnvironment.DataFilter;
			filterQuery = " AND " + filterQuery;
			filterQuery = filterQuery.Replace(" ", "%20");
			if (!query.Contains(filterQuery))
				query = "(" + query + ")" + filterQuery;

            // For a named multi-tenant organization, the encoded accountid clause is added when
            // OnlySearchOrg is set and removed otherwise, so reused query text follows the current
            // setting. Removal deletes the first occurrence only.
            if (MapCenterEnvironment.OnlineSearch.Organization != null && MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant && !string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name))
			{
				string orgId = " AND (accountid:" + MapCenterEnvironment.OnlineSearch.Organization.Id + ")";
				orgId = orgId.Replace(" ", "%20");
				bool has = query.Contains(orgId);

				if (MapCenterEnvironment.OnlySearchOrg)
				{
					if (!has)
						query += orgId;
				}
				else
				{
					if (has)
						query = query.Remove(query.IndexOf(orgId), orgId.Length);
				}
			}

			// The start parameter is added only for later pages; each request asks for up to 100
			// results.
			if (startIndex > 0)
				query += "&start=" + startIndex.ToString();

			query += "&num=100";
			// Stored for CreateSearchPage. Any code other than 1 to 5 adds no sort field.
			_sortType = sort;
			if (sort == 1)
				query += "&sortField=avgrating&sortOrder=desc";
			else if (sort == 2)
				query += "&sortField=numviews&sortOrder=desc";
			else if (sort == 3)
				query += "&sortField=modified&sortOrder=desc";
			else if (sort == 4)
				query += "&sortField=type&sortOrder=asc";
			else if (sort == 5)
				query += "&sortField=title&sortOrder=asc";

			// Both handlers call CreateSearchPage; the featured flag passed to FeaturedPage is
			// their only difference.
			if (featured == true)
			{
				MapCenterEnvironment.OnlineSearch.DoSearch(query, MapCenter_DownloadFeaturedItemsCompleted);
			}
			else
			{
				MapCenterEnvironment.OnlineSearch.DoSearch(query, MapCenter_DownloadSearchItemsCompleted);
			}
		}

		private void MapCenter_DownloadSearchItemsCompleted(object sender, DownloadStringCompletedEventArgs2 e)
		{
			CreateSearchPage(e, false);
		}

		private void MapCenter_DownloadFeaturedItemsCompleted(object sender, DownloadStringCompletedEventArgs2 e)
		{
			CreateSearchPage(e, true);
		}

		/// <summary>
		/// Deserializes the response and navigates to a FeaturedPage built from the current box
		/// text and _sortType. Any exception is traced, and the frame stays where it was.
		/// </summary>
		private void CreateSearchPage(DownloadStringCompletedEventArgs2 e, bool featured)
		{
			try
			{
				JavaScriptSerializer jss = new JavaScriptSerializer();
				OnlineSearchResponse searchResult = jss.Deserialize<OnlineSearchResponse>(e.Result);
				FeaturedPage fp = new FeaturedPage(searchBox.SearchString(), searchResult, _sortType, featured);
				searchFrame.NavigationService.Navigate(fp);
			}
			catch (System.Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return;
			}
		}

		#endregion // Search

		#region Search Groups

		/// <summary>
		/// Unlike DoSearch, the organization clause is added to the raw text before escaping, no
		/// data filter or sort is applied, and the clause is only ever added, never removed.
		/// </summary>
		public void DoGroupSearch(string searchText, int startIndex)
		{
			if (startIndex == 0)
			{
				searchBox.SearchTextBox.Text = searchText;
				searchBox.SearchGroups.IsChecked = true;
			}

			if (MapCenterEnvironment.OnlyGroupSearchOrg && MapCenterEnvironment.OnlineSearch.Organization != null && MapCenterEnvironment.OnlineSearch.Organization.PortalMode == PortalMode.MultiTenant && !string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Organization.Name))
			{
				string orgId = " AND (accountid:" + MapCenterEnvironment.OnlineSearch.Organization.Id + ")";
				searchText += orgId;
			}

			string query = searchText.Replace("%", "%25").Replace("&", "%26").Replace("#", "%23").Replace("+", "%2B").Replace(" ", "%20");

			if (startIndex > 0)
				query += "&start=" + startIndex.ToString();

			query += "&num=100";

			MapCenterEnvironment.OnlineSearch.DoGroupSearch(query, MapCenter_DownloadGroupsCompleted);
		}

		/// <summary>
		/// Parse or page errors are traced and leave the frame unchanged.
		/// </summary>
		private void MapCenter_DownloadGroupsCompleted(object sender, DownloadStringCompletedEventArgs2 e)
		{
			try
			{
				JavaScriptSerializer jss = new JavaScriptSerializer();
				OnlineSearchGroupsResponse groupResult = jss.Deserialize<OnlineSearchGroupsResponse>(e.Result);
				GroupsPage gp = new GroupsPage(searchBox.SearchString(), groupResult);
				searchFrame.NavigationService.Navigate(gp);
			}
			catch (System.Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
		}
		#endregion // GroupResult

		#region ButtonClicks

		/// <summary>
		/// Both history buttons do nothing when the frame has no entry in that direction, and they
		/// clear the search box after moving.
		/// </summary>
		void BackButton_Click(object sender, RoutedEventArgs e)
		{
			if (searchFrame.NavigationService.CanGoBack == true)
			{
				searchFrame.NavigationService.GoBack();
				searchBox.ClearSearch();
			}
		}

		void ForwardButton_Click(object sender, RoutedEventArgs e)
		{
			if (searchFrame.NavigationService.CanGoForward == true)
			{
				searchFrame.NavigationService.GoForward();
				searchBox.ClearSearch();
			}
		}

		/// <summary>
		/// Only works when signed in. It fetches the user record again because that record carries
		/// the group list the handler shows.
		/// </summary>
		public void ShowMyGroups()
		{
			if (!MapCenterEnvironment.OnlineSearch.IsSignedIn())
				return;

			//update groups
			MapCenterEnvironment.OnlineSearch.FindUserName(MapCenter_DownloadMyGroupsCompleted);
		}

		/// <summary>
		/// An error or a missing group list shows nothing. Otherwise the groups are wrapped as a
		/// one-page response starting at 0; in data mode, management is turned off on every group.
		/// </summary>
		private void MapCenter_DownloadMyGroupsCompleted(object sender, FindUserNameEventArgs e)
		{
			if (e.Error != null)
				return;

			if (e.result.Groups == null)
				return;

			OnlineSearchGroupsResponse groupResult = new OnlineSearchGroupsResponse();
			groupResult.Results = e.result.Groups;
			groupResult.Total = groupResult.Results.Count();
			groupResult.Start = 0;

			if (ShowMapsAndData == false)
			{
				foreach (OnlineSearchGroupItem groupItem in groupResult.Results)
					groupItem.CanManage = false;
			}

			GroupsPage gp = new GroupsPage("", groupResult);
			searchFrame.NavigationService.Navigate(gp);
		}

		/// <summary>
		/// Only works when signed in; it requests the user's root content, and the handler then
		/// fetches each folder.
		/// </summary>
		private void ShowMyContent()
		{
			if (!MapCenterEnvironment.OnlineSearch.IsSignedIn())
				return;

			//update group content
			MapCenterEnvironment.OnlineSearch.FindUserContent(MapCenter_DownloadMyContentCompleted);
		}

		/// <summary>
		/// A root parse failure shows nothing. Otherwise root items and the items of every folder
		/// are gathered into one list before a single navigation.
		/// </summary>
		private void MapCenter_DownloadMyContentCompleted(object sender, DownloadStringCompletedEventArgs2 e)
		{
			OnlineUserContentResponse searchResult;
			try
			{
				JavaScriptSerializer jss = new JavaScriptSerializer();
                searchResult = jss.Deserialize<OnlineUserContentResponse>(e.Result);
			}
			catch (System.Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return;
			}

			// Only items of valid types are kept, and in data mode each is marked not editable.
			SortableObservableCollection<OnlineUserItem> goodItems = new SortableObservableCollection<OnlineUserItem>();

			foreach (OnlineUserItem item in searchResult.Items)
			{
				if (Utilities.IsValidItem(item.Type))
				{
					if (ShowMapsAndData == false)
						item.Editable = false;
					goodItems.Add(item);
				}
			}

			// With no folders, the root items are sorted by title and shown at once.
			if (searchResult.Folders.Count == 0)
			{
				goodItems.Sort(item => item.Title, ListSortDirection.Ascending);
				MyContentPage content = new MyContentPage(goodItems);
				searchFrame.NavigationService.Navigate(content);
			}
			else
			{
				// With folders, one request is made per folder, passing the folder id as user
				// state. Each callback increments foundFolder before parsing and checks whether
				// the count has reached the folder total. For example, with 3 folders, the list is
				// sorted and shown by whichever callback completes third.
				int foundFolder = 0;
				foreach (OnlineFolder folder in searchResult.Folders)
				{
					MapCenterEnvironment.OnlineSearch.FindUserContentInFolder(folder.Id, (senderFolder, eFolder) =>
					{
						foundFolder++;
						OnlineUserContentResponse searchResultFolder;
						try
						{
							JavaScriptSerializer jss = new JavaScriptSerializer();
							searchResultFolder = jss.Deserialize<OnlineUserContentResponse>(eFolder.Result);
						}
						catch (System.Exception ex)
						{
							Trace.WriteLine(ex.Message);
							return;
						}

						foreach (OnlineUserItem item in searchResultFolder.Items)
						{
							if (Utilities.IsValidItem(item.Type))
							{
								if (ShowMapsAndData == false)
									item.Editable = false;
								// The folder id comes back as the request's user state and is
								// stamped on each item so the item keeps track of its folder.
								item.FolderId = eFolder.UserState as string;
								goodItems.Add(item);
							}
						}

						if (foundFolder == searchResult.Folders.Count)
						{
							goodItems.Sort(item => item.Title, ListSortDirection.Ascending);
							MyContentPage content = new MyContentPage(goodItems);
							searchFrame.NavigationService.Navigate(content);
						}
					}, folder.Id);
				}
			}
		}
		#endregion

		#region Button Actions
		/// <summary>
		/// After sign-in, the controls are refreshed, and featured content is reloaded only when
		/// the current page is a FeaturedPage.
		/// </summary>
		private void Signin_MouseDown(object sender, MouseButtonEventArgs e)
		{
			MapCenterEnvironment.OnlineSearch.SignIn(ex =>
			{
				UpdateSignInControls();

				if (searchFrame.NavigationService.Content is FeaturedPage)
					ShowFeaturedContent();
			});
		}

		/// <summary>
		/// After sign-out, the user is cleared and every control returns to the signed-out state.
		/// Reloading featured content then triggers a navigation, and _clearBackEntries makes that
		/// navigation purge the history.
		/// </summary>
		private void Signout_MouseDown(object sender, MouseButtonEventArgs e)
		{
			MapCenterEnvironment.OnlineSearch.SignOut(ex =>
			{
				MapCenterEnvironment.OnlineSearch.User = null;
				Signin.Visibility = Visibility.Visible;
				Signout.Visibility = Visibility.Collapsed;
				UserName.Visibility = Visibility.Collapsed;
				UserName.Text = "";
				MyGroupsButton.Visibility = Visibility.Collapsed;
				MyGroupsButtonAddData.Visibility = Visibility.Collapsed;
				MyMapsButton.Visibility = Visibility.Collapsed;
				MyNotificationsButton.Visibility = Visibility.Collapsed;

				_clearBackEntries = true;
				searchBox.SetDefaultText(null);

				ShowFeaturedContent();
			});
		}

		/// <summary>
		/// Hover highlight for the sign-in and sign-out text; the sender is expected to be a
		/// TextBlock.
		/// </summary>
		private void Signing_MouseEnter(object sender, MouseEventArgs e)
		{
			TextBlock text = sender as TextBlock;
			SolidColorBrush brush = new SolidColorBrush(Colors.LightSlateGray);
			text.Foreground = brush;
		}

		/// <summary>
		/// Restores the white foreground when the pointer leaves.
		/// </summary>
		private void Signing_MouseLeave(object sender, MouseEventArgs e)
		{
			TextBlock text = sender as TextBlock;
			SolidColorBrush brush = new SolidColorBrush(Colors.White);
			text.Foreground = brush;
		}

		private void FeaturedMaps_Button_Click(object sender, RoutedEventArgs e)
		{
			ShowFeaturedContent();
		}

		private void MyGroups_ButtonClick(object sender, RoutedEventArgs e)
		{
			ShowMyGroups();
		}

		private void MyContent_Button_Click(object sender, RoutedEventArgs e)
		{
			ShowMyContent();
		}

		/// <summary>
		/// Does nothing while the total is zero. After the modal dialog closes, the button is
		/// hidden if the dialog holds no messages, and all counts are fetched again.
		/// </summary>
		private void Notifications_ButtonClick(object sender, RoutedEventArgs e)
		{
			if (_totalMessages == 0)
				return;

			NotificationsDialog notify = new NotificationsDialog();
			notify.Owner = this;
			notify.ShowInTaskbar = false;
			notify.ShowDialog();
			if (notify._messages.Count() == 0)
				MyNotificationsButton.Visibility = Visibility.Collapsed;

			UpdateSignInControls();
		}

		/// <summary>
		/// A false dialog result cancels. Otherwise the new group from the dialog opens in a
		/// details page.
		/// </summary>
		private void NewGroup_Click(object sender, RoutedEventArgs e)
		{
			NewGroupDialog ngd = new NewGroupDialog();
			ngd.Owner = this;
			ngd.ShowInTaskbar = false;
			if (ngd.ShowDialog() == false)
				return;

			GroupDetailsPage gdp = new GroupDetailsPage("", ngd.GroupItem, null);
			searchFrame.NavigationService.Navigate(gdp);
		}

		/// <summary>
		/// The split part of the button walks up to its enclosing Button and opens that button's
		/// context menu below it. The event is marked handled so it stops bubbling.
		/// </summary>
		private void MyGroups_Split_ButtonClick(object sender, RoutedEventArgs e)
		{
			FrameworkElement parent = Utilities.GetParentOfType<Button>(sender as DependencyObject);
			if (parent == null)
				return;

			parent.ContextMenu.PlacementTarget = parent;
			parent.ContextMenu.Placement = PlacementMode.Bottom;
			ContextMenuService.SetPlacement(parent, PlacementMode.Bottom);
			parent.ContextMenu.IsOpen = true;
			e.Handled = true;
		}

		#endregion

		#region UpdateCheck

		/// <summary>
		/// Asks the sign-on object for the root URI; any exception is swallowed and an empty string
		/// is returned.
		/// </summary>
		private string GetArcGISOnlineUpdateURL()
		{
			string url = "";
			try
			{
				IArcGISSingleSignon SSO = new ArcGISSingleSignonClass();
				SSO.GetURI(esriArcGISUri.esriArcGISUri_Root, ref url);
			}
			catch (System.Exception)
			{
			}
			return url;
		}

		/// <summary>
		/// The check runs at most about once per 7 days. A missing registry value defaults to 10
		/// days so the check runs. For example, a stamp 3 days old returns early, while one 8 days
		/// old updates the stamp and continues. Registry or date-parse exceptions are swallowed,
		/// and the download still proceeds.
		/// </summary>
		private void CheckForNewVersion()
		{
			try
			{
				DateTime now = DateTime.Now;
				int daysPassed = 10;
				string subkey = "HKEY_CURRENT_USER\\SOFTWARE\\ESRI\\ArcGIS Online\\";
				object regDate = Microsoft.Win32.Registry.GetValue(subkey, "LastAGOUpdate", null);
				if (regDate != null)
				{
					string sDate = regDate.ToString();
					DateTime lastDate = DateTime.Parse(sDate);
					TimeSpan span = now - lastDate;
					daysPassed = span.Days;
				}

				if (daysPassed < 7)
					return;

				Microsoft.Win32.Registry.SetValue(subkey, "LastAGOUpdate", now.ToString(), Microsoft.Win32.RegistryValueKind.String);
			}
			catch
			{
			}

			string url = GetArcGISOnlineUpdateURL();
			url += "arcgisdesktopagoaddinversion.xml";

			// The version file goes to a random .xml path under the temp folder; the completion
			// handler reads that path back from UserState.
			string tempDir = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
			tempDir = System.IO.Path.ChangeExtension(tempDir, "xml");
			MapCenterEnvironment.OnlineSearch.DownloadExternalFile(url, tempDir, DownloadUpdateXMLVersionFileCompleted);
		}

		/// <summary>
		/// Loads the version file with no XmlResolver, so external references are not resolved. It
		/// reads the root "version" element's number attribute, and a missing root or attribute
		/// ends the check silently.
		/// </summary>
		private void DownloadUpdateXMLVersionFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
				return;

			string xmlFileLocation = e.UserState as string;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(xmlFileLocation);
				XmlNode rootNode = doc.SelectSingleNode("version");
				if (rootNode == null)
					return;

				string xmlVersion = Utilities.GetAttributeValue(rootNode, "number", "");
				if (xmlVersion == "")
					return;

				// Both versions are parsed as invariant-culture doubles, and only a strictly
				// greater number continues. For example, "10.2" against "10.1" prompts the user,
				// while equal numbers return.
				if (double.Parse(xmlVersion, CultureInfo.InvariantCulture) <= double.Parse(ThisAddIn.Version, CultureInfo.InvariantCulture))
					return;

				MessageBoxResult result = MessageBox.Show(this, MapCenter.Properties.Resources.UpdateVersionMsg, MapCenter.Properties.Resources.UpdateVersionCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
				// Only Yes continues; No and Cancel both stop.
				if (result != MessageBoxResult.Yes)
					return;

				string downloadUrl = Utilities.GetAttributeValue(rootNode, "download", "");
				if (downloadUrl == "")
					return;

				// want to download to user's My Documents folder
				string newDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				// The destination is the Personal folder plus a localized subfolder and a fixed
				// add-in file name; an existing file at that path is the download target.
				newDir = newDir + "\\" + MapCenter.Properties.Resources.ArcGISFolder;
				string dst = newDir + "\\ESRI.ArcGIS.MapCenter.esriAddIn";
				MapCenterEnvironment.OnlineSearch.DownloadExternalFile(downloadUrl, dst, DownloadUpdatedAddinFileCompleted);
			}
			catch (System.Exception ex)
			{
				// Shows the inner exception's message when there is one, otherwise the exception's
				// own message.
				System.Windows.MessageBox.Show(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
			}
			finally
			{
				// The temporary version file is deleted on every exit from the try, including the
				// early returns.
				System.IO.File.Delete(xmlFileLocation);
			}
		}

		/// <summary>
		/// After a successful download, the file is passed to Process.Start if it exists. The
		/// confirmation message is shown whether or not the file was found.
		/// </summary>
		private void DownloadUpdatedAddinFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
				return;

			try
			{
				string exeFile = e.UserState as string;
				if (System.IO.File.Exists(exeFile))
				{
					System.Diagnostics.Process.Start(exeFile);
				}
				MessageBox.Show(this, MapCenter.Properties.Resources.VersionUpdatedMsg, MapCenter.Properties.Resources.UpdateVersionCaption, MessageBoxButton.OK, MessageBoxImage.Information);
			}
			catch (System.Exception ex)
			{
				System.Windows.MessageBox.Show(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
			}
		}

		#endregion
	}
}
