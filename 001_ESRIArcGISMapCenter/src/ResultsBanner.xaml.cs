/*
 * Shows the header above a page of search results: what was searched, the range of results shown
 * and an optional sort picker. Init fills the texts and syncs the combo to the current sort. A
 * user's pick raises the bubbling SortUpdated event, after which the combo is put straight back,
 * so the displayed sort only changes through the next Init.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.MapCenter.Properties;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class ResultsBanner : UserControl
    {
        // define a routed event to mark when the sort order has changed
        public static readonly RoutedEvent SortUpdatedEvent =
            EventManager.RegisterRoutedEvent("SortUpdated", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                typeof(ItemDetails));

        // CLR wrapper for the routed event
        public event RoutedEventHandler SortUpdated
        {
            add { AddHandler(SortUpdatedEvent, value); }
            remove { RemoveHandler(SortUpdatedEvent, value); }
        }

        /// <summary>
        /// Starts true so the first SelectionChanged is swallowed; it is set again before every
        /// programmatic change so that change is not reported as a user choice.
        /// </summary>
        private bool _ignoreNextSelChange = true;

        public ResultsBanner()
        {
            InitializeComponent();
            FlowDirection = MapCenterEnvironment.FlowDirection;
        }

        public void Init(string query, string pastText, string title, int nextStart, int total, int start, int sortType)
        {
            PastText.Text = pastText + ": ";
            // With no query, the title replaces the "label: " prefix entirely.
            if (string.IsNullOrEmpty(query))
            {
                PastText.Text = title;
            }
            CurrentText.Text = query;
            String results = Properties.Resources.Results;
            // A nextStart of -1 marks the last page; otherwise the range ends at nextStart minus
            // one, e.g. start 21, nextStart 31, total 42 passes 21, 30 and 42 to ResultsFormat.
            if (nextStart == -1)
            {
                // A start of -1 clears the count; a single last page starting at 1 shows just the
                // total.
                if (start == -1)
                {
                    ResultText.Text = "";
                }
                else if (start == 1)
                {
                    ResultText.Text = total + " " + results;
                }
                else
                {
                    ResultText.Text = results + String.Format(Properties.Resources.ResultsFormat, start, total, total); 
                }
            }
            else
            {
                ResultText.Text = results + String.Format(Properties.Resources.ResultsFormat, start, nextStart - 1, total);
            }

            // Sorting is offered only for more than one result and a non-negative sort index; Init
            // never collapses these controls again.
            if (total > 1 && sortType >= 0)
            {
                SortText.Visibility = Visibility.Visible;
                SortCombo.Visibility = Visibility.Visible;
                if (SortCombo.SelectedIndex != sortType)
                {
                    _ignoreNextSelChange = true;
                    this.SortCombo.SelectedIndex = sortType;
                }
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_ignoreNextSelChange)
            {
                _ignoreNextSelChange = false;
                return;
            }
            RaiseEvent(new RoutedEventArgs(SortUpdatedEvent));
            _ignoreNextSelChange = true;
            ComboBox sortCombo = (ComboBox)sender;
            // Handlers run synchronously inside RaiseEvent and still see the new selection; the
            // previous item is then restored with the flag set, so the revert itself is not
            // reported.
            sortCombo.SelectedValue = e.RemovedItems[0];
        }
    }
}
