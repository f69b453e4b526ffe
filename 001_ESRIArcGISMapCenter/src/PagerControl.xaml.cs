/*
 * A page bar under a list of results: previous and next buttons around "page / pages". It shows
 * only when there is more than one page. It does not change pages itself: a click raises the
 * bubbling PageClick event with the zero-based page wanted, and the page that owns the results
 * sends the search for it and then sets PageCount and CurrentPage from the reply.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ESRI.ArcGIS.MapCenter
{
    public delegate void PageEventHandler(object sender, PageEventArgs e);

    /// <summary>
    /// Carries the zero-based page that was asked for.
    /// </summary>
    public class PageEventArgs : RoutedEventArgs
    {
        public PageEventArgs(RoutedEvent routedEvent, int page)
            : base(routedEvent)
        {
            Page = page;
        }

        public int Page { get; private set; }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((PageEventHandler)genericHandler)(genericTarget, this);
        }
    }

    public partial class PagerControl : UserControl
    {
        public static readonly RoutedEvent PageClickEvent = EventManager.RegisterRoutedEvent("PageClick", RoutingStrategy.Bubble, typeof(PageEventHandler), typeof(PagerControl));

        public event PageEventHandler PageClick
        {
            add { AddHandler(PageClickEvent, value); }
            remove { RemoveHandler(PageClickEvent, value); }
        }

        private int _pageCount;
        private int _currentPage;

        public PagerControl()
        {
            InitializeComponent();
            this.FlowDirection = MapCenterEnvironment.FlowDirection;
        }

        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                _pageCount = value;
                UpdatePager();
            }
        }

        /// <summary>
        /// The page shown, counted from 0.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                UpdatePager();
            }
        }

        private void UpdatePager()
        {
            PagerPanel.Visibility = (_pageCount > 1) ? Visibility.Visible : Visibility.Collapsed;
            PageText.Text = (_currentPage + 1) + " / " + _pageCount;
            PreviousButton.IsEnabled = _currentPage > 0;
            NextButton.IsEnabled = _currentPage < _pageCount - 1;
        }

        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new PageEventArgs(PagerControl.PageClickEvent, _currentPage - 1));
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new PageEventArgs(PagerControl.PageClickEvent, _currentPage + 1));
        }
    }
}
