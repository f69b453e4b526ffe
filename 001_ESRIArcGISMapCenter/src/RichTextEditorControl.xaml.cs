/*
 * Shows a description the portal keeps as HTML (the organization's, an item's) in a read-only rich
 * text box. Line, paragraph and list-item breaks start new paragraphs; other tags are dropped and
 * character entities decoded. Text is a dependency property, so it can be set or bound.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class RichTextEditorControl : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RichTextEditorControl), new FrameworkPropertyMetadata(String.Empty, new PropertyChangedCallback(TextChanged)));

        public RichTextEditorControl()
        {
            InitializeComponent();
            this.FlowDirection = MapCenterEnvironment.FlowDirection;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void TextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            RichTextEditorControl ctrl = sender as RichTextEditorControl;
            string text = (e.NewValue as string) ?? "";
            text = Regex.Replace(text, @"<\s*(br|/p|/div|/li)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            text = HttpUtility.HtmlDecode(text);

            FlowDocument document = new FlowDocument();
            foreach (string line in text.Split('\n'))
            {
                if (!String.IsNullOrEmpty(line.Trim()))
                {
                    document.Blocks.Add(new Paragraph(new Run(line.Trim())));
                }
            }
            ctrl.RichText.Document = document;
        }
    }
}
