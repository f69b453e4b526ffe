/*
 * Drives the schematic dataset editor window through an EditorSession to check how data sources,
 * their server nodes and external references are listed, edited, deleted and saved. Most tests
 * start from Open, which builds a dataset with Build: two data sources share one server
 * connection, and only one of them is used. The first test loads a copied geodatabase instead.
 * Helpers select tree nodes, find controls by name, act on modal forms from a timer and send mouse
 * messages to a list item. Changes are checked after SaveAndRead, which saves through the toolbar
 * and reads the file again, so assertions see what was written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.CustomControls;
using SchematicDatasetEditor.Dialogs;
using SchematicDatasetEditor.Properties;
using Xunit;

namespace SchematicDatasetEditor.Tests
{
    /// <summary>
    /// Each test gets its own session inside a using block, but several tests set values on
    /// Settings.Default, a shared static settings object.
    /// </summary>
    public class DataSourceTests
    {
        /// <summary>
        /// Start of the server node text: the SERVER and INSTANCE values set in Server, each
        /// followed by a comma and a space, with ServerName appending the database folder.
        /// </summary>
        private const string Token = "gis-server, sde:5151, ";

        // Feeders' Stations use the data source "Used"; "Spare" is unused; both are versioned on gis-server,
        // and a diagram "North" of Feeders uses "Used". Stations' attribute function uses Network.Functions.
        private static void Build(SchematicDatasetClass dataset)
        {
            // North is created below from this diagram class, and associating Stations with it
            // places the node class in that diagram class.
            ISchematicDiagramClass feeders = dataset.CreateSchematicDiagramClass("Feeders");
            ISchematicElementClass stations = dataset.CreateSchematicElementClass("Stations", esriSchematicElementType.esriSchematicNodeType);
            feeders.AssociateSchematicElementClass(stations);
            // Both extra data sources point at the folder of the default data source, so their
            // server node text is Token plus that same path, which ServerName rebuilds from the
            // dataset.
            string folder = ((SchematicDataSourceClass)dataset.DefaultSchematicDataSource).Path;
            // Each call to Server builds a separate property set with equal values, and the tests
            // expect those values to group Used and Spare under one server node.
            ISchematicDataSource used = dataset.CreateSchematicDataSource("Used", Server(folder));
            dataset.CreateSchematicDataSource("Spare", Server(folder));
            ((ISchematicObjectClass)stations).SchematicDataSource = used;
            // North and the Stations class both rely on Used, while Spare is given nothing, which
            // is what the delete and diagram-moving tests depend on.
            dataset.CreateSchematicDiagram("North", feeders, used, "someone");
            ((ISchematicAttributeFunction)((ISchematicObjectClass)stations).CreateSchematicAttribute("Length",
                new UIDClass { Value = "{F5379E0E-1081-4CB0-931A-FE9248463E35}" })).UserProgId = "Network.Functions";
        }

        /// <summary>
        /// Connection properties for a versioned server connection whose DATABASE is the given
        /// folder; SERVER and INSTANCE match Token.
        /// </summary>
        private static IPropertySet Server(string folder)
        {
            IPropertySet properties = new PropertySetClass();
            properties.SetProperty("DATABASE", folder);
            properties.SetProperty("SERVER", "gis-server");
            properties.SetProperty("INSTANCE", "sde:5151");
            properties.SetProperty("VERSION", "sde.DEFAULT");
            return properties;
        }

        private static EditorSession Open()
        {
            // The two settings are set after Open returns, so they are in force for the tree
            // expansion and listing the tests do next.
            EditorSession session = new EditorSession(Build).Open();
            Settings.Default.OpenDataSources = CheckState.Checked;
            Settings.Default.IdentifyUnusedDataSources = CheckState.Checked;
            return session;
        }

        private static T F<T>(Control control, string name) where T : Control
        {
            // Searches all descendants by control name and takes the first match; a missing name
            // gives an empty array, so indexing throws IndexOutOfRangeException, and a wrong type
            // makes the cast throw.
            return (T)control.Controls.Find(name, true)[0];
        }

        // the Server node of "Used" and "Spare"
        private static string ServerName(EditorSession session)
        {
            // Example: with a default data source path of /tmp/a/net.gdb the node text is
            // "gis-server, sde:5151, /tmp/a/net.gdb".
            return Token + ((SchematicDataSourceClass)session.Loader.SchematicDataset.DefaultSchematicDataSource).Path;
        }

        private static TreeNode DataSourceNode(EditorSession session, params string[] path)
        {
            // The given names are appended below Network and the data source folder, so calling it
            // with no names selects the folder itself.
            TreeNode node = session.Node(new[] { "Network", Resources.item_DataSource_plural }.Concat(path).ToArray());
            // The node is selected as well as returned because tests then call menu handlers with
            // a null sender, which work from the current selection.
            session.Dialog.projectTreeView.SelectedNode = node;
            return node;
        }

        private static ISchematicDataSourceContainer SaveAndRead(EditorSession session)
        {
            session.Dialog.projectToolStripButton_Save.PerformClick();
            // The saved file is opened through SchematicDatasetClass.Open rather than
            // session.Loader, so a change made only in memory would not show up.
            return (ISchematicDataSourceContainer)SchematicDatasetClass.Open(session.DatasetPath);
        }

        // runs an action; the first modal form of type T that opens meanwhile is given to act
        private static void WhenShown<T>(Action action, Action<T> act) where T : Form
        {
            bool done = false;
            // A Windows Forms timer ticks on the UI thread only while messages are pumped, which a
            // modal form's own loop does while action is blocked showing it; the form is polled
            // every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                // done keeps act from running a second time if the form is still visible on a
                // later tick, for example while act itself pumps messages.
                if (form == null || done) return;
                done = true;
                act(form);
            };
            timer.Start();
            // finally stops and disposes the timer even when action throws, so no tick reaches a
            // later test.
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            // Fails when no visible T appeared while action ran, so a dialog that never opens
            // cannot pass silently.
            Assert.True(done, typeof(T).Name + " was not shown");
        }

        // a left click on the item as the mouse gives it: button down and up at its middle, through the list's item area
        private static void Click(ListView list, ListViewItem item)
        {
            // The items are handled by a private item_control child of the ListView, fetched by
            // reflection, and mouse messages are sent to it rather than to the list.
            Control items = (Control)typeof(ListView).GetField("item_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
            Rectangle label = item.GetBounds(ItemBoundsPortion.Label);
            // The label centre is in list coordinates; going through screen coordinates converts
            // it into the item control's own, which can sit at an offset inside the list, such as
            // below a Details header.
            Point point = items.PointToClient(list.PointToScreen(new Point(label.X + label.Width / 2, label.Y + label.Height / 2)));
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            // 0x201 and 0x202 are the Win32 left-button down and up messages; wParam 1 marks the
            // left button held, and lParam packs y high and x low, so point (40, 12) gives 12 <<
            // 16 | 40 = 786472. Invoking WndProc directly runs the handlers at once, bypassing the
            // message queue.
            wndProc.Invoke(items, new object[] { Message.Create(items.Handle, 0x201, (IntPtr)1, (IntPtr)((point.Y << 16) | point.X)) });
            wndProc.Invoke(items, new object[] { Message.Create(items.Handle, 0x202, IntPtr.Zero, (IntPtr)((point.Y << 16) | point.X)) });
        }

        [Fact]
        public void ClickOnListAllDataSourcesListsThemInEveryView()
        {
            // Exceptions thrown in UI event handlers go to Application.ThreadException rather than
            // to the test, so they are collected here and asserted empty after each click and
            // repaint.
            List<Exception> thrown = new List<Exception>();
            System.Threading.ThreadExceptionEventHandler collect = (sender, e) => thrown.Add(e.Exception);
            Application.ThreadException += collect;
            try
            {
                // Each of the four views gets a fresh session, because item layout and drawing
                // differ between them.
                foreach (string view in new[] { "LargeIcons", "SmallIcons", "Tiles", "Details" })
                {
                    // a copy of ../shared/data/grid.gdb: two data sources, and items in every group
                    using (EditorSession session = new EditorSession(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../data/grid.gdb")))
                    {
                        // The copied data's schematic XML is renamed to DatasetPath plus the same
                        // suffix, so its name matches the dataset this session opens.
                        File.Move(Path.Combine(session.GeodatabasePath, "Grid.schematic.xml"), session.DatasetPath + ".schematic.xml");
                        ListView list = session.Open().Dialog.projectListView;
                        // The view is switched through its menu item before the click, so the
                        // click lands on that view's layout.
                        session.Get<ToolStripMenuItem>("viewsMenuItem_" + view).PerformClick();
                        Click(list, list.Items[Resources.item_ListDataSources]);
                        Application.DoEvents();
                        // Refresh forces a repaint, so an exception thrown while drawing the
                        // listed items reaches thrown before the assertion.
                        list.Refresh();
                        Assert.Empty(thrown);
                        // Texts are sorted, so the order within the group is not tested, only that
                        // both data sources of the copied data appear.
                        Assert.Equal(new[] { "archive", "grid.gdb" }, list.Groups[Resources.item_DataSource_plural].Items.Cast<ListViewItem>().Select(item => item.Text).OrderBy(text => text));
                    }
                }
            }
            finally { Application.ThreadException -= collect; }
        }

        [Fact]
        public void DataSourceAndReferencePagesShowEachLabelBesideItsField()
        {
            using (EditorSession session = Open())
            {
                // Selecting the default data source net.gdb shows its edit page; DoEvents lets the
                // selection handling run before the page's tables are read.
                DataSourceNode(session, "net.gdb");
                Application.DoEvents();
                EditDataSource page = session.Get<EditDataSource>("editDataSource1");
                List<TableLayoutPanel> tables = new List<TableLayoutPanel> { F<TableLayoutPanel>(page, "dataSource_TableLayoutPanel"), F<TableLayoutPanel>(page, "connection_TableLayoutPanel") };
                // Network.Functions is listed because Build gave the Length attribute function
                // that UserProgId.
                session.Dialog.projectTreeView.SelectedNode = session.Node("Network", Resources.item_ExternalReference_plural, "Network.Functions");
                Application.DoEvents();
                tables.Add(F<TableLayoutPanel>(session.Get<EditReference>("editReference1"), "reference_TableLayoutPanel"));
                foreach (TableLayoutPanel table in tables)
                foreach (Label label in table.Controls.OfType<Label>())
                {
                    // Column 1 of the label's row holds its field; the label's middle must fall
                    // strictly inside it, e.g. Top 6 and Height 13 give middle 12, which passes
                    // against a field spanning 3 to 23.
                    Control field = table.GetControlFromPosition(1, table.GetRow(label));
                    int middle = label.Top + label.Height / 2;
                    Assert.True(middle > field.Top && middle < field.Bottom, label.Text + " " + label.Bounds + " " + field.Bounds);
                }
            }
        }

        [Fact]
        public void NewDataSourceIsCreatedEditedAndThereAfterReopening()
        {
            using (EditorSession session = Open())
            {
                // The new DATABASE points to a folder created beside the geodatabase, so the path
                // exists when OK is clicked.
                string parcels = Path.Combine(Path.GetDirectoryName(session.GeodatabasePath), "parcels.gdb");
                Directory.CreateDirectory(parcels);
                session.Call("menuItem_NewItem_NewDataSource_Click", null, EventArgs.Empty);
                EditDataSource page = session.Get<EditDataSource>("editDataSource1");
                F<TextBox>(page, "dataSource_Name_TextBox").Text = "Parcels";
                F<TextBox>(page, "connection_Database_TextBox").Text = parcels;
                // Answer runs the click and replies to any message box it raises, recording the
                // message texts in Answered.
                session.Answer(() => F<Button>(page, "ok_Button").PerformClick());
                Assert.Equal("Parcels", session.Dialog.projectTreeView.SelectedNode.Text);

                // edited: shown again on selection, a user added
                F<TextBox>(page, "connection_User_TextBox").Text = "editor";
                // The same page is still shown after the first OK, so this second OK edits the
                // existing data source, and no message is expected.
                session.Answer(() => F<Button>(page, "ok_Button").PerformClick());
                Assert.Empty(session.Answered);

                // After saving and reading again, the user from the second edit is stored together
                // with the database from the first.
                ISchematicDataSource reopened = SaveAndRead(session).GetSchematicDataSource("Parcels");
                IPropertySet properties = ((ISchematicConnectionEdit)reopened.SchematicConnection).ConnectionProperties;
                Assert.Equal(parcels, properties.GetProperty("DATABASE"));
                Assert.Equal("editor", properties.GetProperty("USER"));
            }
        }

        [Fact]
        public void DataSourcesLoadOnExpandByServerOpenAndUnused()
        {
            using (EditorSession session = Open())
            {
                TreeNode folder = session.Node("Network", Resources.item_DataSource_plural);
                // Two nodes: the default data source net.gdb and the one server node grouping Used
                // and Spare.
                Assert.Equal(2, folder.Nodes.Count);
                TreeNode server = folder.Nodes[ServerName(session)];
                Assert.Equal(new[] { "Spare", "Used" }, server.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n));
                ProjectViewItem net = (ProjectViewItem)folder.Nodes["net.gdb"].Tag;
                ProjectViewItem spare = (ProjectViewItem)server.Nodes["Spare"].Tag;
                // Both report an open connection, following OpenDataSources set in Open; only
                // Spare is flagged unused.
                Assert.Equal(ItemSubType.ConnectionStateOpen, net.ItemSubType);
                Assert.Equal(ItemSubType.ConnectionStateOpen, spare.ItemSubType);
                Assert.True(spare.IsUnusedDataSource);
                Assert.False(((ProjectViewItem)server.Nodes["Used"].Tag).IsUnusedDataSource);
                Assert.False(net.IsUnusedDataSource);
            }
        }

        [Fact]
        public void ServerConnectionPropertiesAreEditedForItsDataSources()
        {
            using (EditorSession session = Open())
            {
                // Selecting the server node makes the connection edit apply to every data source
                // listed under it.
                TreeNode server = DataSourceNode(session, ServerName(session));
                WhenShown<ConnectionPropertiesEditorDialog>(() => session.Call("menuItem_Server_EditConnectionProperties_Click", null, EventArgs.Empty), dialog =>
                {
                    F<TextBox>(dialog, "server_TextBox").Text = "gis-server2";
                    F<Button>(dialog, "ok_Button").PerformClick();
                });
                // The node text is rebuilt from the new SERVER value, and both data sources stay
                // under it.
                Assert.StartsWith("gis-server2, sde:5151, ", server.Text);
                Assert.Equal(2, server.Nodes.Count);

                ISchematicDataSourceContainer reopened = SaveAndRead(session);
                foreach (string name in new[] { "Used", "Spare" })
                    Assert.Equal("gis-server2", ((ISchematicConnectionEdit)reopened.GetSchematicDataSource(name).SchematicConnection).ConnectionProperties.GetProperty("SERVER"));
            }
        }

        [Fact]
        public void UnusedDataSourceIsDeleted()
        {
            using (EditorSession session = Open())
            {
                TreeNode spare = DataSourceNode(session, ServerName(session), "Spare");
                // DeleteObject gets the delete menu item as sender; an unused data source is
                // removed without any message, and a node taken out of its tree has a null
                // TreeView.
                session.Answer(() => session.Call("DeleteObject", session.Get<ToolStripMenuItem>("menuItem_DataSource_Delete"), EventArgs.Empty));
                Assert.Empty(session.Answered);
                Assert.Null(spare.TreeView);
                Assert.Null(SaveAndRead(session).GetSchematicDataSource("Spare"));
            }
        }

        [Fact]
        public void DataSourceInUseIsNotDeleted()
        {
            using (EditorSession session = Open())
            {
                TreeNode used = DataSourceNode(session, ServerName(session), "Used");
                // For Used a message naming it is shown and answered OK, and both the node and the
                // data source stay.
                session.Answer(() => session.Call("DeleteObject", session.Get<ToolStripMenuItem>("menuItem_DataSource_Delete"), EventArgs.Empty), DialogResult.OK);
                Assert.Contains(session.Answered, text => text.Contains("'Used'"));
                Assert.NotNull(used.TreeView);
                Assert.NotNull(((ISchematicDataSourceContainer)session.Loader.SchematicDataset).GetSchematicDataSource("Used"));
            }
        }

        [Fact]
        public void DeleteUnusedDataSourcesRemovesOnlyTheUnusedOne()
        {
            using (EditorSession session = Open())
            {
                DataSourceNode(session);
                // With the folder node selected, exactly one message is answered OK; after saving
                // only Spare is gone, while Used and the default net.gdb remain.
                session.Answer(() => session.Call("menuItem_DataSources_DeleteUnusedDataSources_Click", null, EventArgs.Empty), DialogResult.OK);
                Assert.Single(session.Answered);
                ISchematicDataSourceContainer reopened = SaveAndRead(session);
                Assert.Null(reopened.GetSchematicDataSource("Spare"));
                Assert.NotNull(reopened.GetSchematicDataSource("Used"));
                Assert.NotNull(reopened.GetSchematicDataSource("net.gdb"));
            }
        }

        [Fact]
        public void DiagramsOfADataSourceAreMovedToAnotherOnTheSameServer()
        {
            using (EditorSession session = Open())
            {
                DataSourceNode(session, ServerName(session), "Used");
                // The related diagrams dialog for Used lists North, the diagram Build created on
                // it.
                WhenShown<RelatedDiagramsDialog>(() => session.Call("menuItem_DataSource_FindDiagrams_Click", null, EventArgs.Empty), dialog =>
                {
                    ListView diagrams = F<ListView>(dialog, "diagramListView");
                    Assert.Equal("North", diagrams.Items[0].Text);
                    ComboBox dataSources = F<ComboBox>(dialog, "comboBox_DataSources");
                    // Only Spare is offered as a target: neither Used itself nor net.gdb, which
                    // has no SERVER of gis-server.
                    Assert.Equal(new object[] { "Spare" }, dataSources.Items.Cast<object>());
                    // North is checked, the change option enabled and Spare chosen before
                    // accepting.
                    diagrams.Items[0].Checked = true;
                    F<CheckBox>(dialog, "checkBox_ChangeDataSource").Checked = true;
                    dataSources.Text = "Spare";
                    dialog.acceptButton.PerformClick();
                });
                ISchematicDataSourceContainer reopened = SaveAndRead(session);
                Assert.Equal("North", ((ISchematicDataSourceDesign)reopened.GetSchematicDataSource("Spare")).FindRelatedDiagrams().Next().Name);
                // After saving, North is related to Spare and Used has no diagrams left.
                Assert.Equal(0, ((ISchematicDataSourceDesign)reopened.GetSchematicDataSource("Used")).FindRelatedDiagrams().Count);
            }
        }

        [Fact]
        public void ExternalReferenceIsCreatedShowsItsAttributesAndIsDeleted()
        {
            using (EditorSession session = Open())
            {
                // Expected names after reopening, sorted and joined by tabs.
                string references = "Network.Functions\tNetwork.Labels";
                session.Call("menuItem_NewItem_NewExternalReference_Click", null, EventArgs.Empty);
                EditReference page = session.Get<EditReference>("editReference1");
                F<TextBox>(page, "reference_ProgId_TextBox").Text = "Network.Labels";
                session.Answer(() => F<Button>(page, "ok_Button").PerformClick());
                Assert.Equal("Network.Labels", session.Dialog.projectTreeView.SelectedNode.Text);

                // the window opened again shows both references; the one of the attribute function lists it
                session.Answer(() => session.Dialog.Close(), DialogResult.No);
                Settings.Default.Reload();
                session.Dialog = new SchematicDatasetEditorDialog(new SplashScreen());
                // A new window is shown and the same dataset loaded into it, followed by
                // AfterLoadingDataset, so the tree is built afresh.
                session.Answer(() => { session.Dialog.Show(); Application.DoEvents(); }, DialogResult.OK);
                session.Answer(() => { session.Loader.OpenSchematicDatasetFromGxPath(session.DatasetPath); session.Call("AfterLoadingDataset"); });
                TreeNode folder = session.Node("Network", Resources.item_ExternalReference_plural);
                // Network.Functions comes from the Length attribute function, while Network.Labels
                // is used by no attribute; the last assertion checks its entry in
                // Settings.Default.ExternalReferences is removed with it.
                Assert.Equal(references, string.Join("\t", folder.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n)));
                session.Dialog.projectTreeView.SelectedNode = folder.Nodes["Network.Functions"];
                // The reference page is fetched again because the new window holds its own
                // instance.
                ListView usedBy = F<ListView>(page = session.Get<EditReference>("editReference1"), "usedBy_ListView");
                Assert.Equal("Length", usedBy.Items[0].Text);
                usedBy.Items[0].Selected = true;
                // The Show button moves the tree selection to the attribute that uses the selected
                // reference.
                F<Button>(page, "usedBy_Show_Button").PerformClick();
                Assert.Equal("Length", session.Dialog.projectTreeView.SelectedNode.Text);

                session.Dialog.projectTreeView.SelectedNode = folder.Nodes["Network.Labels"];
                // Deleting the reference that no attribute uses removes its node as well as its
                // settings entry.
                session.Answer(() => session.Call("menuItem_ExternalReference_Delete_Click", null, EventArgs.Empty));
                Assert.Null(folder.Nodes["Network.Labels"]);
                Assert.DoesNotContain("Network.Labels", Settings.Default.ExternalReferences);
            }
        }
    }
}
