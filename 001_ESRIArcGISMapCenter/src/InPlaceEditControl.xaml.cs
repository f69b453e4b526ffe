/*
 * Text that turns into a text box when clicked, if IsEditable. Enter or leaving the box keeps the
 * new text, Escape drops it. A changed text is written to Text (two-way bound, so the source object
 * changes at once) and the bubbling Modified event is raised; the handler sends the update and
 * calls UndoEdit when the portal refuses it, which puts the previous text back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class InPlaceEditControl : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(InPlaceEditControl), new FrameworkPropertyMetadata(String.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(InPlaceEditControl), new FrameworkPropertyMetadata(true));

        public static readonly RoutedEvent ModifiedEvent = EventManager.RegisterRoutedEvent("Modified", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InPlaceEditControl));

        /// <summary>
        /// The text before the last edit, put back by UndoEdit.
        /// </summary>
        private string _previousText;

        public InPlaceEditControl()
        {
            InitializeComponent();
            this.FlowDirection = MapCenterEnvironment.FlowDirection;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public event RoutedEventHandler Modified
        {
            add { AddHandler(ModifiedEvent, value); }
            remove { RemoveHandler(ModifiedEvent, value); }
        }

        public void UndoEdit()
        {
            Text = _previousText;
        }

        private void DisplayText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!IsEditable)
            {
                return;
            }
            EditBox.Text = Text;
            DisplayText.Visibility = Visibility.Collapsed;
            EditBox.Visibility = Visibility.Visible;
            EditBox.Focus();
            EditBox.SelectAll();
            e.Handled = true;
        }

        private void EditBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                EndEdit(true);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                EndEdit(false);
                e.Handled = true;
            }
        }

        private void EditBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            EndEdit(true);
        }

        private void EndEdit(bool keep)
        {
            // Hiding the box takes its focus away, which calls this again; that second call finds
            // the box hidden and does nothing.
            if (EditBox.Visibility != Visibility.Visible)
            {
                return;
            }
            EditBox.Visibility = Visibility.Collapsed;
            DisplayText.Visibility = Visibility.Visible;
            if (keep && EditBox.Text != Text)
            {
                _previousText = Text;
                Text = EditBox.Text;
                this.RaiseEvent(new RoutedEventArgs(InPlaceEditControl.ModifiedEvent, this));
            }
        }
    }
}
