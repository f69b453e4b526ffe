/*
 * Tests of importing element classes and layer templates into the diagram class Feeders. Each test
 * opens an editor session whose geodatabase folder holds hand-written CSV tables, and some tests
 * add layer files or a folder with a .gn list. The test selects Feeders in the project tree, then
 * drives a menu handler or the import dialog directly. While a handler blocks, Choosing uses a
 * WinForms timer to serve the modal forms it opens: it fills in the file dialog, accepts the
 * import dialog and answers message boxes. Results are checked in the tree and, after Save, in the
 * dataset reopened from its path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.Dialogs;
using Xunit;

namespace SchematicDatasetEditor.Tests
{
    /// <summary>Layer templates and imports of a diagram class, from files of a geodatabase made by hand.</summary>
    public class ImportTests
    {
        /// <summary>
        /// Builds a dataset with Feeders plus whatever the optional callback adds. It then writes
        /// two tables into the geodatabase folder before Open, so they are present when the session
        /// loads: Stations with a name, an int VOLTAGE column and a point shape, and Lines with a
        /// polyline shape.
        /// </summary>
        private static EditorSession Open(Action<SchematicDatasetClass> build = null)
        {
            EditorSession session = new EditorSession(dataset =>
            {
                dataset.CreateSchematicDiagramClass("Feeders");
                if (build != null) build(dataset);
            });
            File.WriteAllLines(Path.Combine(session.GeodatabasePath, "Stations.csv"), new[] { "NAME,VOLTAGE:int,SHAPE:point", "North,20,1 2" });
            File.WriteAllLines(Path.Combine(session.GeodatabasePath, "Lines.csv"), new[] { "NAME,SHAPE:polyline", "N-S,1 2;3 4" });
            session.Open();
            // Selecting Network/Feeders and pumping messages lets the selection handlers run
            // before the test drives any menu, since the menu handlers act on the selected diagram
            // class.
            session.Dialog.projectTreeView.SelectedNode = session.Node("Network", "Feeders");
            Application.DoEvents();
            return session;
        }

        /// <summary>
        /// Looks up Feeders through the container interface of whichever dataset it is given: the
        /// session's live dataset or one reopened after a save.
        /// </summary>
        private static ISchematicDiagramClass Feeders(ISchematicDataset dataset)
        {
            return ((ISchematicDiagramClassContainer)dataset).GetSchematicDiagramClass("Feeders");
        }

        /// <summary>
        /// Clicks the Save toolbar button and opens the dataset again from its path, so the
        /// assertions read what the save produced.
        /// </summary>
        private static ISchematicDataset Saved(EditorSession session)
        {
            session.Dialog.projectToolStripButton_Save.PerformClick();
            return SchematicDatasetClass.Open(session.DatasetPath);
        }

        /// <summary>
        /// Resolves each path to a catalog object and collects the objects in the order given, as
        /// the enumeration the import dialog's constructor takes.
        /// </summary>
        private static IEnumGxObject Gx(params string[] paths)
        {
            EnumGxObject gxObjects = new EnumGxObject();
            foreach (string path in paths) gxObjects.Add(GxCatalogClass.Resolve(path));
            return gxObjects;
        }

        /// <summary>
        /// Reads the dialog's private grid field by reflection. If that field is renamed, GetField
        /// returns null and the GetValue call throws a NullReferenceException.
        /// </summary>
        private static DataGridView Grid(ImportSchematicFeatureClassDialog dialog)
        {
            return (DataGridView)typeof(ImportSchematicFeatureClassDialog).GetField("import_DataGridView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
        }

        /// <summary>
        /// Returns the value in the named column of the row whose nameColumn equals name. Single
        /// throws if no row, or more than one row, has that name.
        /// </summary>
        private static object Cell(DataGridView grid, string name, string column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["nameColumn"].Value == name).Cells[column].Value;
        }

        /// <summary>
        /// Runs a menu handler: the file dialog that opens is given the path (several as "a" "b"), the import dialog is
        /// accepted, each message box is answered with the next answer (OK when none is left). Returns the texts of the
        /// message boxes and the import dialog's rows as "name: type".
        /// </summary>
        private static List<string> Choosing(string path, Action handler, params DialogResult[] answers)
        {
            List<string> texts = new List<string>();
            Queue<DialogResult> queue = new Queue<DialogResult>(answers);
            Timer timer = new Timer { Interval = 50 };
            // Each tick copies Application.OpenForms to a list first, because accepting or closing
            // a form changes that collection. Every handled case breaks out of the loop, so at
            // most one form is handled per tick.
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // (the import dialog sets its result to Cancel before it shows)
                    if (!form.Modal || !form.Visible || (form.DialogResult != DialogResult.None && !(form is ImportSchematicFeatureClassDialog))) continue;
                    // A form with an editable drop-down combo box and an accept button is treated
                    // as the file dialog. The path is typed into the box only once and then set to
                    // null, so a later file dialog is not filled again; passing null skips this
                    // step entirely.
                    ComboBox fileName = Controls(form).OfType<ComboBox>().FirstOrDefault(box => box.DropDownStyle == ComboBoxStyle.DropDown);
                    if (fileName != null && form.AcceptButton != null && path != null)
                    {
                        fileName.Text = path;
                        path = null;
                        form.AcceptButton.PerformClick();
                        break;
                    }
                    // The import dialog's rows are recorded as "name: type" before it is accepted.
                    // Texts are therefore returned in the order the forms appeared.
                    if (form is ImportSchematicFeatureClassDialog)
                    {
                        texts.AddRange(Grid((ImportSchematicFeatureClassDialog)form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["nameColumn"].Value + ": " + r.Cells["typeColumn"].Value));
                        form.AcceptButton.PerformClick();
                        break;
                    }
                    // Any other visible modal form is treated as a message box. Its text comes
                    // from a private msgbox_text field when its type has one, otherwise from its
                    // title. It is closed with the next queued answer, or OK once the queue is
                    // empty.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    form.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.OK;
                    break;
                }
            };
            // The handler runs on this thread, and its modal loops keep pumping messages, so the
            // timer ticks while the handler blocks. The finally block stops the timer even when
            // the handler throws.
            timer.Start();
            try { handler(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>
        /// Walks the control tree depth-first, yielding each child before its own descendants, so
        /// combo boxes nested in panels are found as well.
        /// </summary>
        private static IEnumerable<Control> Controls(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child)) yield return grandChild;
            }
        }

        [Fact]
        public void ImportingTwoFeatureClassesMakesANodeAndALinkClassOfTheDiagramClass()
        {
            using (EditorSession session = Open())
            {
                // Two quoted paths separated by a space select both tables in one file dialog. The
                // rows must list Stations as a node class and Lines as a link class, in that
                // order.
                string files = "\"" + Path.Combine(session.GeodatabasePath, "Stations.csv") + "\" \"" + Path.Combine(session.GeodatabasePath, "Lines.csv") + "\"";
                List<string> rows = Choosing(files, () => session.Call("menuItem_DiagramClass_ImportFromFeatureClasses_Click", null, EventArgs.Empty));
                Assert.Equal(new[] { "Stations: " + Properties.Resources.item_ElementClass_Node, "Lines: " + Properties.Resources.item_ElementClass_Link }, rows);
                Assert.NotNull(session.Node("Network", "Feeders", "Lines"));

                // The associated classes are gathered by calling Next until it returns null, keyed
                // by name. Add throws if two associated classes share a name.
                ISchematicDiagramClass saved = Feeders(Saved(session));
                Dictionary<string, ISchematicElementClass> associated = new Dictionary<string, ISchematicElementClass>();
                IEnumSchematicElementClass classes = saved.AssociatedSchematicElementClasses;
                for (ISchematicElementClass c = classes.Next(); c != null; c = classes.Next()) associated.Add(c.Name, c);
                Assert.Equal(esriSchematicElementType.esriSchematicNodeType, associated["Stations"].SchematicElementType);
                Assert.Equal(esriSchematicElementType.esriSchematicLinkType, associated["Lines"].SchematicElementType);
                // The link class keeps the geodatabase, net.gdb, as the data source of its
                // associated object class, and the VOLTAGE column of Stations became an attribute.
                Assert.Equal("net.gdb", associated["Lines"].AssociatedObjectClassDataSource.Name);
                Assert.NotNull(((ISchematicAttributeContainer)associated["Stations"]).GetSchematicAttribute("VOLTAGE", false));
            }
        }

        [Fact]
        public void AFeatureDatasetAndAGeometricNetworkGiveEachOfTheirClassesOnceAndImportedOnesStartUncheckedAndGrey()
        {
            // Valves is created in the dataset before the dialog is built, so it counts as already
            // imported.
            using (EditorSession session = Open(dataset => dataset.CreateSchematicElementClass("Valves", esriSchematicElementType.esriSchematicNodeType)))
            {
                string water = Path.Combine(session.GeodatabasePath, "Water");
                Directory.CreateDirectory(water);
                File.WriteAllLines(Path.Combine(water, "Mains.csv"), new[] { "SHAPE:polyline" });
                File.WriteAllLines(Path.Combine(water, "Valves.csv"), new[] { "SHAPE:point" });
                // The Water folder and Net.gn both list Mains and Valves, and both are passed to
                // the dialog. The grid must still hold each class only once.
                File.WriteAllLines(Path.Combine(water, "Net.gn"), new[] { "Mains", "Valves" });
                using (ImportSchematicFeatureClassDialog dialog = new ImportSchematicFeatureClassDialog(Feeders(session.Loader.SchematicDataset), Gx(water, Path.Combine(water, "Net.gn"))))
                {
                    DataGridView grid = Grid(dialog);
                    Assert.Equal(new[] { "Mains", "Valves" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["nameColumn"].Value));
                    // Valves, already in the dataset, starts unchecked and grey. Row index 1 is
                    // Valves given the order asserted just above.
                    Assert.Equal(false, Cell(grid, "Valves", "importColumn"));
                    Assert.Equal(System.Drawing.SystemColors.GrayText, grid.Rows[1].DefaultCellStyle.ForeColor);
                    // Select all checks every row, including Valves. Select unimported then gives
                    // true for Mains and false for Valves, which shows that it clears checks as
                    // well as setting them.
                    EditorSession.Call(dialog, "button_SelectAll_Click", null, EventArgs.Empty);
                    Assert.Equal(true, Cell(grid, "Valves", "importColumn"));
                    EditorSession.Call(dialog, "button_SelectUnimported_Click", null, EventArgs.Empty);
                    Assert.Equal(new object[] { true, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["importColumn"].Value));
                }
            }
        }

        [Fact]
        public void ANonSchematicLayerIsRefused()
        {
            using (EditorSession session = Open())
            {
                // The layer file sits beside the geodatabase folder and points with data= at the
                // Stations table rather than at a schematic. The symbology import must show
                // exactly one message and leave the template null.
                string layer = Path.Combine(Path.GetDirectoryName(session.GeodatabasePath), "Stations.lyr");
                File.WriteAllText(layer, "data=" + Path.Combine(session.GeodatabasePath, "Stations"));
                List<string> texts = Choosing(layer, () => session.Call("menuItem_DiagramClass_ImportDefaultSymbology_Click", null, EventArgs.Empty));
                // The expected text is the resource with its $(0) placeholder replaced by the
                // layer name, Stations.
                Assert.Equal(new[] { Properties.Resources.error_NotSchematicLayer.Replace("$(0)", "Stations") }, texts);
                Assert.Null(Feeders(session.Loader.SchematicDataset).SchematicLayerTemplate);
            }
        }

        [Fact]
        public void ASchematicLayerGivesTheLayerTemplateThatResetTakesAwayAfterConfirming()
        {
            using (EditorSession session = Open())
            {
                string layer = Path.Combine(Path.GetDirectoryName(session.GeodatabasePath), "Feeder map.lyr");
                // The content schematic=Feeders makes this a schematic layer. Importing it shows
                // no message, and the saved template is named after the file without its
                // extension.
                File.WriteAllText(layer, "schematic=Feeders");
                Assert.Empty(Choosing(layer, () => session.Call("menuItem_DiagramClass_ImportDefaultSymbology_Click", null, EventArgs.Empty)));
                Assert.Equal("Feeder map", ((ESRI.ArcGIS.Carto.ILayer)Feeders(Saved(session)).SchematicLayerTemplate).Name);

                // Passing a null path fills no file dialog. Reset asks one question: answering No
                // keeps the template, and answering Yes removes it, which is checked after a save.
                Assert.Single(Choosing(null, () => session.Call("menuItem_DiagramClass_ResetLayerTemplate_Click", null, EventArgs.Empty), DialogResult.No));
                Assert.NotNull(Feeders(session.Loader.SchematicDataset).SchematicLayerTemplate);
                Choosing(null, () => session.Call("menuItem_DiagramClass_ResetLayerTemplate_Click", null, EventArgs.Empty), DialogResult.Yes);
                Assert.Null(Feeders(Saved(session)).SchematicLayerTemplate);
            }
        }

        [Fact]
        public void ImportingFromFeatureLayersGoesThroughTheHostDialog()
        {
            using (EditorSession session = Open())
            {
                string folder = Path.GetDirectoryName(session.GeodatabasePath);
                // A layer file over the Lines table goes through the same file dialog handling. No
                // message is expected, Lines appears in the tree, and the saved dataset holds it
                // as a link class.
                File.WriteAllText(Path.Combine(folder, "Lines.lyr"), "data=" + Path.Combine(session.GeodatabasePath, "Lines"));
                Assert.Empty(Choosing(Path.Combine(folder, "Lines.lyr"), () => session.Call("menuItem_DiagramClass_ImportFromFeatureLayers_Click", null, EventArgs.Empty)));
                Assert.NotNull(session.Node("Network", "Feeders", "Lines"));
                Assert.Equal(esriSchematicElementType.esriSchematicLinkType,
                    ((ISchematicElementClassContainer)Saved(session)).GetSchematicElementClass("Lines").SchematicElementType);
            }
        }
    }
}
