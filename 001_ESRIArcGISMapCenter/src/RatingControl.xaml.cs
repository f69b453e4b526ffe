/*
 * A five-star rating control: its Rating dependency property, rounded and clamped, decides how
 * many of the toggle buttons R1 to R5 are checked. Clicking a button sets Rating from the digit in
 * the button's name and raises a bubbling Click routed event. Because Rating binds two-way by
 * default, a click also writes back to any bound source. Hovering marks the buttons up to the
 * pointer through their Tag, and leaving the control clears those marks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class RatingControl : UserControl
    {
        public static readonly DependencyProperty RatingProperty;
        public static readonly RoutedEvent ClickEvent;
        static RatingControl()
        {
            // The default must be 0.0f rather than 0 because it has to match the registered float
            // type. RatingChanged repaints the buttons on every change.
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(0.0f, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(RatingChanged));
            RatingProperty = DependencyProperty.Register("Rating", typeof(float), typeof(RatingControl), metadata);
            ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RatingControl));
        }
        public RatingControl()
        {
            InitializeComponent();
            // inherit RTL or LTR from MapCenterEnvironment
            this.FlowDirection = MapCenterEnvironment.FlowDirection;
        }
        public float Rating { get { return (float)GetValue(RatingProperty); } set { SetValue(RatingProperty, value); } }
        public event RoutedEventHandler Click { add { AddHandler(ClickEvent, value); } remove { RemoveHandler(ClickEvent, value); } }
        private static void RatingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            RatingControl ctrl = sender as RatingControl;
            // Rounds to the nearest star, with midpoints going to the even number, so 3.6 gives 4
            // and 2.5 gives 2. Results outside 0 to 5 are then clamped.
            int rating = (int)System.Math.Round((float)e.NewValue);
            if (rating <= 0) { rating = 0; };
            if (rating >= 6) { rating = 5; };

            UIElementCollection items = ctrl.Stack.Children;
            ToggleButton control = null;

            // Checks the first rating buttons and unchecks the rest, clearing any hover Tag on all
            // of them. With rating 4, R1 to R4 are checked and R5 is not.
            for (int i = 0; i < rating; i++)
            {
                control = items[i] as ToggleButton;
                control.IsChecked = true;
                control.Tag = null;
            }
            for (int i = rating; i < items.Count; i++)
            {
                control = items[i] as ToggleButton;
                control.IsChecked = false;
                control.Tag = null;
            }
        }

        private void RatingButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            string name = button.Name;
            // The buttons are named R1 to R5, so dropping the first character leaves the star
            // number; R3 gives 3.
            this.Rating = int.Parse(name.Remove(0, 1));
            this.RaiseEvent(new RoutedEventArgs(RatingControl.ClickEvent, this));
        }
        private void Rating_MouseEnter(object sender, MouseEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            if (button == null) { return; }
            // don't allow rating change on disabled control
            if (this.IsEnabled == false) { return; }

            UIElementCollection items = this.Stack.Children;
            // This is the zero-based index of the hovered button. Buttons up to it get Tag "1" if
            // unchecked or "2" if checked, and buttons after it lose their Tag.
            int highlightIndex = int.Parse(button.Name.Remove(0, 1)) - 1;
            int i;
            for (i = 0; i <= highlightIndex; i++)
            {
                button = items[i] as ToggleButton;
                if (button.IsChecked == false) { button.Tag = "1"; }
                if (button.IsChecked == true) { button.Tag = "2"; }
            }
            for (i = highlightIndex + 1; i < items.Count; i++)
            {
                button = items[i] as ToggleButton;
                button.Tag = null;
            }
        }
        private void Control_MouseLeave(object sender, MouseEventArgs e)
        {
            UIElementCollection items = this.Stack.Children;
            ToggleButton control = null;

            // Assumes Stack holds exactly five buttons.
            for (int i = 0; i < 5; i++)
            {
                control = items[i] as ToggleButton;
                control.Tag = null;
            }
        }
    }
}
