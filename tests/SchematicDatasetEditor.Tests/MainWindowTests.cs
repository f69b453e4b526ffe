/*
 * Checks of the main window, either on a small dataset where Feeders is associated with the node
 * class Stations or on the session's example dataset. They cover the toolbar, the context menus
 * and property tabs, the view and preference menu items and the settings those items write, item
 * layout in small-icon view, the window position kept across a restart, and the button captions of
 * MessageBoxEx. Each test works the window through its own controls and asserts on those controls
 * or on Properties.Settings.Default.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.Dialogs;
using Xunit;

namespace SchematicDatasetEditor.Tests
{
    public class MainWindowTests
    {
        private static void Build(SchematicDatasetClass dataset)
        {
            // Creates Feeders and the node class Stations and associates them, so the diagram
            // class has one element class.
            dataset.CreateSchematicDiagramClass("Feeders").AssociateSchematicElementClass(
                dataset.CreateSchematicElementClass("Stations", esriSchematicElementType.esriSchematicNodeType));
        }

        [Fact]
        public void MainWindowOpensWithItsMenusAndTabs()
        {
            using (EditorSession session = new EditorSession(Build).Open())
            {
                ToolStrip toolStrip = session.Get<ToolStrip>("projectToolStrip");
                Assert.Contains(toolStrip.Items.Cast<ToolStripItem>(), item => item.Text == "Preferences");
                // Every ToolStripMenuItem in the three context menus must have text. Separators
                // are not menu items, so they are exempt. The item's name is the failure message,
                // which identifies the empty entry.
                foreach (ContextMenuStrip menu in new[] { session.Dialog.contextMenuStrip_DiagramClass, session.Dialog.contextMenuStrip_ElementClass, session.Dialog.contextMenuStrip_Dataset })
                    foreach (ToolStripItem item in menu.Items)
                        Assert.False(item is ToolStripMenuItem && string.IsNullOrEmpty(item.Text), item.Name);
                TabControl tabs = session.Get<TabControl>("propertiesTabControl");
                // The property tabs must appear in exactly this order with these captions.
                Assert.Equal(new[] { "Diagram Class", "Layouts", "Associations", "Rules" }, tabs.TabPages.Cast<TabPage>().Select(page => page.Text));
            }
        }

        [Fact]
        public void ViewSwitchPreferenceAndRestoreDefaultsTakeEffect()
        {
            using (EditorSession session = new EditorSession(Build).Open())
            {
                // The details view shows the list, switches it to Details and stores
                // ShowProjectTree as false.
                session.Get<ToolStripMenuItem>("viewsMenuItem_Details").PerformClick();
                Assert.True(session.Dialog.projectListView.Visible);
                Assert.Equal(View.Details, session.Dialog.projectListView.View);
                Assert.False(Properties.Settings.Default.ShowProjectTree);

                ToolStripMenuItem treeLines = session.Get<ToolStripMenuItem>("preferences_ShowTreeLines_ToolStripMenuItem");
                // The tree view is restored before tree lines are toggled. The toggle writes
                // Unchecked to the setting and hides the tree's lines.
                session.Get<ToolStripMenuItem>("viewsMenuItem_Tree").PerformClick();
                treeLines.PerformClick();
                Assert.Equal(CheckState.Unchecked, Properties.Settings.Default.ShowTreeLines);
                Assert.False(session.Dialog.projectTreeView.ShowLines);

                // Restore defaults sets the menu item back to Checked and shows the tree lines
                // again.
                session.Get<ToolStripMenuItem>("preferences_RestoreDefaults_ToolStripMenuItem").PerformClick();
                Assert.Equal(CheckState.Checked, treeLines.CheckState);
                Assert.True(session.Dialog.projectTreeView.ShowLines);
            }
        }

        [Fact]
        public void SmallIconsShowEveryItemWhicheverIsSelected()
        {
            using (EditorSession session = EditorSession.FromExample().Open())
            {
                ListView list = session.Dialog.projectListView;
                session.Get<ToolStripMenuItem>("viewsMenuItem_Details").PerformClick();
                // For each item, the test selects it in details view and then switches to small
                // icons. Every item must lie inside the client width and overlap no other item;
                // Single succeeds only when an item's own rectangle is the one it intersects.
                foreach (string text in list.Items.Cast<ListViewItem>().Select(item => item.Text).ToList())
                {
                    session.Get<ToolStripMenuItem>("viewsMenuItem_Details").PerformClick();
                    list.Items.Cast<ListViewItem>().First(item => item.Text == text).Selected = true;
                    session.Get<ToolStripMenuItem>("viewsMenuItem_SmallIcons").PerformClick();
                    // DoEvents lets the list lay out its items before their bounds are read.
                    Application.DoEvents();
                    Assert.Equal(View.SmallIcon, list.View);
                    List<Rectangle> bounds = list.Items.Cast<ListViewItem>().Select(item => item.Bounds).ToList();
                    Assert.All(bounds, b => Assert.True(b.Left >= 0 && b.Right <= list.ClientSize.Width, b.ToString()));
                    Assert.All(bounds, b => Assert.Single(bounds, other => other.IntersectsWith(b)));
                }
            }
        }

        [Fact]
        public void MovedWindowComesBackAtTheSamePlaceAtTheNextStart()
        {
            using (EditorSession session = new EditorSession(Build).Open())
            {
                // The window is moved and closed through session.Answer, then a new window is
                // built with a splash screen. Showing the new window must put it back at 123, 77.
                session.Dialog.Location = new Point(123, 77);
                session.Answer(() => session.Dialog.Close());
                session.Dialog.Dispose();
                session.Dialog = new SchematicDatasetEditorDialog(new SplashScreen());
                // the test runner's own command line is taken for a dataset path: its error message is answered
                session.Answer(() => { session.Dialog.Show(); Application.DoEvents(); }, DialogResult.OK);
                Assert.Equal(new Point(123, 77), session.Dialog.Location);
            }
        }

        [Fact]
        public void MessageBoxExShowsTheSystemCaptions()
        {
            List<string> captions = new List<string>();
            // The timer waits until the box is visible and stops itself, so it acts only once. It
            // then collects the visible button captions and closes the box with No, which
            // ShowDialog must return.
            using (MessageBoxEx box = new MessageBoxEx("Delete it?", "Delete", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += delegate
                {
                    if (!box.Visible) return;
                    timer.Stop();
                    Collect(box, captions);
                    box.DialogResult = DialogResult.No;
                };
                timer.Start();
                Assert.Equal(DialogResult.No, box.ShowDialog());
            }
            // Sorting makes the check independent of button order. The ampersands mark the access
            // keys of Yes and No.
            captions.Sort();
            Assert.Equal(new[] { "&No", "&Yes", "Cancel" }, captions);
        }

        /// <summary>
        /// Recurses through nested containers, adding the text of every visible button.
        /// </summary>
        private static void Collect(Control parent, List<string> captions)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is Button && control.Visible) captions.Add(control.Text);
                Collect(control, captions);
            }
        }
    }
}
