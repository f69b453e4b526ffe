/*
 * Tests that the editor's main window opens, saves, closes and respects locks on a schematic
 * dataset. Each test runs in an EditorSession that builds or copies a dataset into a temporary
 * geodatabase folder. The tests change a diagram class through the dataset object and then drive
 * the Save button or close the window, while Answer closes any modal prompts with the given
 * results. Each test then checks the outcome by reopening the dataset file directly with
 * SchematicDatasetClass.Open. Setting Dialog to null after closing stops the session's Dispose
 * from closing the window a second time.
 */
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.Schematic;
using Xunit;

namespace SchematicDatasetEditor.Tests
{
    public class DatasetTests
    {
        /// <summary>
        /// Shared content for the built datasets: Feeders is associated with the node class
        /// Stations, and the link class Loose is left in no diagram class.
        /// </summary>
        private static void Build(SchematicDatasetClass dataset)
        {
            ISchematicDiagramClass feeders = dataset.CreateSchematicDiagramClass("Feeders");
            ISchematicElementClass stations = dataset.CreateSchematicElementClass("Stations", esriSchematicElementType.esriSchematicNodeType);
            feeders.AssociateSchematicElementClass(stations);
            dataset.CreateSchematicElementClass("Loose", esriSchematicElementType.esriSchematicLinkType);
        }

        [Fact]
        public void OpeningTheExampleByPathFillsTheProjectView()
        {
            // FromExample copies the example geodatabase, and Open with no answers expects no
            // prompt while loading.
            using (EditorSession session = EditorSession.FromExample().Open())
            {
                Assert.NotNull(session.Loader.SchematicDataset);
                // Node walks the tree by text from the dataset node, expanding each level, so this
                // path reaches an element class under Feeders and a child node under it.
                Assert.NotNull(session.Node("Network", "Feeders", "Stations", "Label"));
                Assert.NotNull(session.Node("Network", "Feeders", "Lines"));
                Assert.Null(session.Node("Network", "Feeders", "Switches"));
                Assert.True(session.Dialog.projectToolStripButton_Save.Visible);
                // Save is shown because the dataset opened writable, and disabled because nothing
                // has changed yet.
                Assert.False(session.Dialog.projectToolStripButton_Save.Enabled);
                // the diagram class was selected first and its property page shows it
                Assert.Equal("Feeders", session.Dialog.projectTreeView.SelectedNode.Text);
            }
        }

        [Fact]
        public void ChangeSavedAndReopenedIsStillThereAndTheLockIsReleased()
        {
            using (EditorSession session = new EditorSession(Build).Open())
            {
                ISchematicDiagramClass feeders = ((ISchematicDiagramClassContainer)session.Loader.SchematicDataset).GetSchematicDiagramClass("Feeders");
                feeders.AlwaysLoadDiagrams = true;
                // Pumping messages lets the dialog react to the change before Save's Enabled state
                // is checked.
                Application.DoEvents();
                Assert.True(session.Dialog.projectToolStripButton_Save.Enabled);
                session.Dialog.projectToolStripButton_Save.PerformClick();
                Assert.False(session.Dialog.projectToolStripButton_Save.Enabled);
                // While the window holds the dataset, the file found behind DatasetPath contains
                // the current user name; the reopened dataset's lock is expected to be empty once
                // the window closes.
                Assert.Contains(System.Environment.UserName, File.ReadAllText(SchematicDatasetClass.FindFile(session.DatasetPath)));

                // The change was already saved, so closing must raise no prompt and Answered stays
                // empty.
                session.Answer(() => session.Dialog.Close());
                Assert.Empty(session.Answered);
                session.Dialog = null;
                ISchematicDataset reopened = SchematicDatasetClass.Open(session.DatasetPath);
                Assert.True(((ISchematicDiagramClassContainer)reopened).GetSchematicDiagramClass("Feeders").AlwaysLoadDiagrams);
                Assert.True(string.IsNullOrEmpty(((ISchematicDatasetLock)reopened).CurrentLock));
            }
        }

        [Fact]
        public void ClosingAChangedDatasetAsksToSave()
        {
            using (EditorSession session = new EditorSession(Build).Open())
            {
                ((ISchematicDiagramClassContainer)session.Loader.SchematicDataset).GetSchematicDiagramClass("Feeders").AlwaysLoadDiagrams = true;
                // Yes answers the save-on-close prompt, which must be the only prompt, and the
                // reopened file shows the change was written.
                session.Answer(() => session.Dialog.Close(), DialogResult.Yes);
                Assert.Single(session.Answered);
                session.Dialog = null;
                Assert.True(((ISchematicDiagramClassContainer)SchematicDatasetClass.Open(session.DatasetPath)).GetSchematicDiagramClass("Feeders").AlwaysLoadDiagrams);
            }
        }

        [Fact]
        public void DatasetLockedByAnotherUserOpensReadOnlyWhenAsked()
        {
            // The lock is stored as two tab-separated parts, and the prompt text is expected to
            // contain both of them.
            using (EditorSession session = new EditorSession(dataset => { Build(dataset); ((ISchematicDatasetLock)dataset).CurrentLock = "someone\tfar-pc"; }))
            {
                // Yes answers the lock prompt and opens the dataset read-only, which hides Save
                // altogether.
                session.Open(DialogResult.Yes);
                Assert.Contains(session.Answered, text => text.Contains("someone") && text.Contains("far-pc"));
                Assert.True(session.Loader.IsReadOnly);
                Assert.False(session.Dialog.projectToolStripButton_Save.Visible);
                Assert.NotNull(session.Node("Network", "Feeders"));
                session.Dialog.Close();
                session.Dialog = null;
                // Closing a read-only session must leave the other user's lock in the file
                // unchanged.
                Assert.Equal("someone\tfar-pc", ((ISchematicDatasetLock)SchematicDatasetClass.Open(session.DatasetPath)).CurrentLock);
            }
        }

        [Fact]
        public void RelativeDataSourcePathsAreKeptOnSaveAndStillOpenAfterTheFolderMoves()
        {
            // The session is not opened yet, so the files on disk can be edited before the loader
            // reads them.
            using (EditorSession session = EditorSession.FromExample())
            {
                string root = Path.GetDirectoryName(session.GeodatabasePath);
                Directory.CreateDirectory(Path.Combine(root, "other.gdb"));
                // A one-row table file named Poles in a sibling folder, so the extra data source
                // lists exactly one table.
                File.WriteAllText(Path.Combine(root, "other.gdb", "Poles.csv"), "OBJECTID:int,NAME\n1,P1\n");
                string file = SchematicDatasetClass.FindFile(session.DatasetPath);
                // Inserts a second data source with a relative path before the first DiagramClass
                // element.
                File.WriteAllText(file, File.ReadAllText(file).Replace("<DiagramClass ",
                    "<DataSource id=\"9\" name=\"Other\" path=\"../other.gdb\" default=\"false\" />\n  <DiagramClass "));
                session.Open();
                ((ISchematicDiagramClassContainer)session.Loader.SchematicDataset).GetSchematicDiagramClass("Feeders").AlwaysLoadDiagrams = true;
                // Saving rewrites the file, which must keep the default source as "." and the
                // extra source's path still relative.
                session.Dialog.projectToolStripButton_Save.PerformClick();
                session.Answer(() => session.Dialog.Close());
                session.Dialog = null;
                Assert.Contains("path=\".\"", File.ReadAllText(file));
                Assert.Contains("path=\"../other.gdb\"", File.ReadAllText(file));

                // Moving the whole temporary folder proves that both sources resolve relative to
                // the dataset. The finally block moves the folder back so Dispose can delete it.
                Directory.Move(root, root + "-moved");
                try
                {
                    ISchematicDataSourceContainer moved = (ISchematicDataSourceContainer)SchematicDatasetClass.Open(Path.Combine(root + "-moved", "net.gdb", "Network"));
                    Assert.Equal(new[] { "Poles" }, (string[])((ISchematicDataSourceDesign)moved.GetSchematicDataSource("Other")).get_TableNames(false));
                    Assert.Contains("Stations", (string[])((ISchematicDataSourceDesign)moved.GetSchematicDataSource("net.gdb")).get_TableNames(false));
                }
                finally { Directory.Move(root + "-moved", root); }
            }
        }

        [Fact]
        public void CancelOnALockedDatasetLeavesNothingOpen()
        {
            // Only the lock is set, and Cancel on the lock prompt leaves the loader cancelled with
            // no dataset loaded.
            using (EditorSession session = new EditorSession(dataset => ((ISchematicDatasetLock)dataset).CurrentLock = "someone\tfar-pc"))
            {
                session.Open(DialogResult.Cancel);
                Assert.True(session.Loader.IsCanceled);
                Assert.Null(session.Loader.SchematicDataset);
            }
        }
    }
}
