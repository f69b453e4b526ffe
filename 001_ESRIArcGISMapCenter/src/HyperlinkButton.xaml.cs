/*
 * A user control that behaves like a text hyperlink. Its text is underlined while the mouse is
 * over it. Pressing the left button raises a bubbling Click routed event, which callers can handle
 * on the control or on any element above it.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace ESRI.ArcGIS.MapCenter
{
  public partial class HyperlinkButton : UserControl
  {
    /// <summary>
    /// Registered with FrameworkElement as the owner type and an empty-string default.
    /// </summary>
    public static readonly DependencyProperty HyperlinkContentProperty = DependencyProperty.Register("HyperlinkContent", typeof(string), typeof(FrameworkElement), new FrameworkPropertyMetadata(String.Empty));

    public string HyperlinkContent
    {
      get { return (string)GetValue(HyperlinkContentProperty); }
      set { SetValue(HyperlinkContentProperty, value); }
    }

    /// <summary>
    /// The Bubble strategy lets ancestors of the control handle Click as well as the control
    /// itself.
    /// </summary>
    public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HyperlinkButton));

    // Provide CLR accessors for the event 
    public event RoutedEventHandler Click
    {
      add { AddHandler(ClickEvent, value); }
      remove { RemoveHandler(ClickEvent, value); }
    }

    public HyperlinkButton()
    {
      this.InitializeComponent();
      this.FlowDirection = MapCenterEnvironment.FlowDirection;
    }

    private void hyperlinkContentText_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
      hyperlinkContentText.TextDecorations = System.Windows.TextDecorations.Underline;
    }

    private void hyperlinkContentText_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // Setting the decorations to null removes the underline added on mouse enter.
      hyperlinkContentText.TextDecorations = null;
    }

    private void hyperlinkContentText_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // Click fires on button press, not on release. Marking the mouse event handled stops it from
      // routing further as a mouse event.
      e.Handled = true;
      // Raise the routed event "Click"
      this.RaiseEvent(new RoutedEventArgs(HyperlinkButton.ClickEvent, this));
    }
  }
}
