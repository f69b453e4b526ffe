/*
 * Code-behind for a panel that shows an online group. Owner and tag links start a new group search
 * in the enclosing MapCenterWindow. Closing hides the panel and raises a bubbling Closed event. An
 * in-place edit sends the group to the server and reverts the edit if the update fails.
 */
using System.Windows;
using System.Windows.Controls;

namespace ESRI.ArcGIS.MapCenter
{
  public partial class GroupDetails : UserControl
  {
    /// <summary>
    /// Bubbling lets any ancestor element handle Closed without a reference to this control.
    /// </summary>
    public static readonly RoutedEvent ClosedEvent = EventManager.RegisterRoutedEvent(
        "Closed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GroupDetails));

    public event RoutedEventHandler Closed
    {
      add { AddHandler(ClosedEvent, value); }
      remove { RemoveHandler(ClosedEvent, value); }
    }

    public GroupDetails()
    {
      InitializeComponent();
      this.FlowDirection = MapCenterEnvironment.FlowDirection;
    }

    private void OwnerButton_Click(object sender, RoutedEventArgs e)
    {
      HyperlinkButton button = sender as HyperlinkButton;

      // The link text becomes a field query, for example "owner:jsmith", searched from the start
      // (0).
      string search = "owner:" + button.hyperlinkContentText.Text;

      MapCenterWindow mapCenterWindow = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);

      mapCenterWindow.DoGroupSearch(search, 0);
    }

    private void TagButton_Click(object sender, RoutedEventArgs e)
    {
        HyperlinkButton button = sender as HyperlinkButton;

        string search = "tags:" + button.hyperlinkContentText.Text;

        MapCenterWindow mapCenterWindow = Utilities.GetParentOfType<MapCenterWindow>(sender as DependencyObject);

        mapCenterWindow.DoGroupSearch(search, 0);
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
      Visibility = System.Windows.Visibility.Collapsed;
      // Raised after collapsing, so handlers see the panel already hidden.
      RaiseEvent(new RoutedEventArgs(ClosedEvent, this));
    }

    private void InPlaceEditControl_Modified(object sender, RoutedEventArgs e)
    {
      OnlineSearchGroupItem group = null;


      if (DataContext is OnlineSearchGroupItem)
      {
        group = DataContext as OnlineSearchGroupItem;
      }

      // Edits made while the DataContext is not a group are not sent.
      if (group == null) return;

      MapCenterEnvironment.OnlineSearch.UpdateGroup(group,
          (s, args) =>
          {
            // sender is the edit control that raised Modified, captured from the outer handler;
            // either a transport error or an unsuccessful result undoes its change.
            if (args.Error != null || !args.result.Success)
            {
              InPlaceEditControl inPlaceEditControl = sender as InPlaceEditControl;
              inPlaceEditControl.UndoEdit();
            }
          });
    }
  }
}
