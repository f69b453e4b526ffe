/*
 * Asks for the text of a comment. The item details panel fills in the text, title and OK label
 * when a comment is modified, and reads CommentTextBox after OK.
 */
using System.Windows;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class CommentDialog : Window
    {
        public CommentDialog()
        {
            InitializeComponent();
            this.FlowDirection = MapCenterEnvironment.FlowDirection;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
