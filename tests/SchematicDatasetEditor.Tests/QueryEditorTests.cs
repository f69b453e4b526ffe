/*
 * Tests of the query editor opened from the Edit query button of three property pages: the diagram
 * class page, the element class page and the query attribute page. Each session's geodatabase
 * holds a hand-written Poles table of 120 rows, and the tree path passed to Open decides which
 * page is in use. InQueryEditor presses the page's button. A timer then waits for the modal
 * editor, picks net.gdb as the data source, and runs the test's steps through BeginInvoke while
 * answering message boxes with OK. Private controls are reached by field name through F.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.CustomControls;
using SchematicDatasetEditor.Dialogs;
using Xunit;

namespace SchematicDatasetEditor.Tests
{
    /// <summary>The query editor of a diagram class, an element class and a query attribute, over a table file made by hand.</summary>
    public class QueryEditorTests
    {
        /// <summary>
        /// Feeders gets the node class Stations, whose external query is evaluated in build mode.
        /// Stations gets an attribute Kind, created with the class identifier given here.
        /// </summary>
        private static void Build(SchematicDatasetClass dataset)
        {
            ISchematicDiagramClass feeders = dataset.CreateSchematicDiagramClass("Feeders");
            ISchematicElementClass stations = dataset.CreateSchematicElementClass("Stations", esriSchematicElementType.esriSchematicNodeType);
            stations.ExternalQueryEvaluationMode = esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeBuild;
            feeders.AssociateSchematicElementClass(stations);
            stations.CreateSchematicAttribute("Kind", new UIDClass { Value = "{9EB161BE-31BB-43E6-93ED-12BC62E6369D}" });
        }

        /// <summary>
        /// Reads a field by name, public or not. A wrong name makes GetField return null and the
        /// call throw a NullReferenceException; a wrong T throws an InvalidCastException.
        /// </summary>
        private static T F<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        private static EditorSession Open(params string[] path)
        {
            // OBJECTIDs run from 1 to 120, and i % 3 == 0 makes rows 3, 6, …, 120 switches: 40
            // rows, the count the parameter test expects. The file is written before Open so the
            // geodatabase holds it when the session loads.
            EditorSession session = new EditorSession(Build);
            // a table made by hand: 120 poles, every third one a switch
            File.WriteAllLines(Path.Combine(session.GeodatabasePath, "Poles.csv"), new[] { "OBJECTID:int,KIND,INSTALLED:date,SHAPE:point" }
                .Concat(Enumerable.Range(1, 120).Select(i => i + "," + (i % 3 == 0 ? "switch" : "pole") + ",2020-01-01,1 2")));
            session.Open();
            // The path names the tree node to select, for example Network, Feeders, Stations for
            // the element class page.
            session.Dialog.projectTreeView.SelectedNode = session.Node(path);
            Application.DoEvents();
            return session;
        }

        /// <summary>
        /// Runs the handler of the page's Edit query button; once the query editor shows, chooses the geodatabase as data source
        /// and runs the steps. Message boxes opened meanwhile are answered OK and their texts kept.
        /// </summary>
        private static List<string> InQueryEditor(object page, Action<QueryEditorDialog> steps)
        {
            List<string> messages = new List<string>();
            // started flips once, when the editor is first seen. Message boxes are answered only
            // after that, and any later editor is ignored.
            bool started = false;
            Exception error = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    QueryEditorDialog editor = form as QueryEditorDialog;
                    // Once the editor has started, any other visible modal form still without a
                    // result is treated as a message box. Its private msgbox_text is recorded and
                    // the form is closed with OK.
                    if (editor == null && started && form.Modal && form.Visible && form.DialogResult == DialogResult.None)
                    {
                        messages.Add(Convert.ToString(form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)));
                        form.DialogResult = DialogResult.OK;
                        return;
                    }
                    if (editor == null || started || !editor.Visible) continue;
                    started = true;
                    // run outside this tick, so that the timer still answers the message boxes of the steps
                    editor.BeginInvoke((Action)delegate
                    {
                        try
                        {
                            // FindStringExact returns -1 when net.gdb is not listed, which leaves
                            // no data source selected.
                            ComboBox dataSources = F<ComboBox>(editor, "imageComboBox_DataSource");
                            dataSources.SelectedIndex = dataSources.FindStringExact("net.gdb");
                            steps(editor);
                        }
                        catch (Exception ex) { error = ex; }
                        // Closing the editor lets the modal call inside the button handler return,
                        // so the Call below can finish.
                        if (editor.Visible) editor.Close();
                    });
                    return;
                }
            };
            timer.Start();
            // The handler receives the page's own Edit query button as its sender.
            try { EditorSession.Call(page, "editQuery_Button_Click", F<Button>(page, "editQuery_Button"), EventArgs.Empty); }
            finally { timer.Dispose(); }
            Assert.True(started);
            // An exception thrown by the steps was caught inside the message loop. It is rethrown
            // here, as the inner exception, so a failed assertion fails the test.
            if (error != null) throw new Exception(error.Message, error);
            return messages;
        }

        private static DataTable Rows(QueryEditorDialog editor, string grid)
        {
            return (DataTable)F<DataGridView>(editor, grid).DataSource;
        }

        [Fact]
        public void TablePreviewPagesThroughATableOfTheGeodatabase()
        {
            using (EditorSession session = Open("Network", "Feeders"))
            {
                InQueryEditor(session.Get<EditDiagramClass>("editDiagramClass1"), editor =>
                {
                    // The geodatabase lists one table, Poles.
                    ListView tables = F<ListView>(editor, "listView_Tables");
                    Assert.Equal(new[] { "Poles" }, tables.Items.Cast<ListViewItem>().Select(i => i.Text));
                    tables.Items[0].Selected = true;
                    Application.DoEvents();
                    // The preview shows 50 rows per page. The 120 rows give pages starting at 1,
                    // 51 and 101; the last page holds 20 rows and Down is then disabled. Up
                    // returns to the page that starts at 51.
                    Assert.Equal(50, Rows(editor, "dataGridView_Tables").Rows.Count);
                    F<Button>(editor, "button_Tables_Down").PerformClick();
                    F<Button>(editor, "button_Tables_Down").PerformClick();
                    DataTable last = Rows(editor, "dataGridView_Tables");
                    Assert.Equal(20, last.Rows.Count);
                    Assert.Equal(101, last.Rows[0][0]);
                    Assert.False(F<Button>(editor, "button_Tables_Down").Enabled);
                    F<Button>(editor, "button_Tables_Up").PerformClick();
                    Assert.Equal(51, Rows(editor, "dataGridView_Tables").Rows[0][0]);
                    // a table chosen again, and a query run again, start at their first page
                    tables.Items[0].Selected = false;
                    tables.Items[0].Selected = true;
                    Application.DoEvents();
                    // After reselecting the table, one Down lands on 51 again, which proves the
                    // preview went back to its first page.
                    F<Button>(editor, "button_Tables_Down").PerformClick();
                    Assert.Equal(51, Rows(editor, "dataGridView_Tables").Rows[0][0]);
                    // Running all records, paging down, then running again and paging down once
                    // more still ends on the page that starts at 51.
                    EditorSession.Call(editor, "button_AllRecords_Click", null, EventArgs.Empty);
                    EditorSession.Call(editor, "button_ResultsDown_Click", null, EventArgs.Empty);
                    EditorSession.Call(editor, "button_AllRecords_Click", null, EventArgs.Empty);
                    EditorSession.Call(editor, "button_ResultsDown_Click", null, EventArgs.Empty);
                    Assert.Equal(51, Rows(editor, "dataGridView_Results").Rows[0][0]);
                });
            }
        }

        [Fact]
        public void QueryWithATextParameterShowsItsRowsAndIsSavedWithTheClass()
        {
            using (EditorSession session = Open("Network", "Feeders", "Stations"))
            {
                InQueryEditor(session.Get<EditElementClass>("editElementClass1"), editor =>
                {
                    // The single ? gives one visible parameter row. It is named SCH_DiagramName,
                    // marked as text and tested with "switch", so the results are the 40 switch
                    // rows.
                    F<TextBox>(editor, "textBox_Query").Text = "SELECT OBJECTID, KIND FROM Poles WHERE KIND = ?";
                    DataGridViewRow parameter = F<DataGridView>(editor, "dataGridView_Parameters").Rows.Cast<DataGridViewRow>().Single(r => r.Visible);
                    parameter.Cells[F<DataGridViewColumn>(editor, "ParametersName").Index].Value = "SCH_DiagramName";
                    parameter.Cells[F<DataGridViewColumn>(editor, "ParametersIsText").Index].Value = true;
                    parameter.Cells[F<DataGridViewColumn>(editor, "ParametersTestValue").Index].Value = "switch";
                    F<Button>(editor, "button_ShowResults").PerformClick();
                    DataTable results = Rows(editor, "dataGridView_Results");
                    Assert.Equal(40, results.Rows.Count);
                    Assert.All(results.Rows.Cast<DataRow>(), r => Assert.Equal("switch", r[1]));
                    // OBJECTID is moved into the identifier list, and Accept writes the query and
                    // its settings to the element class.
                    ListView from = F<ListView>(editor, "listView_Identifiers_From");
                    from.Items.Cast<ListViewItem>().Single(i => i.Text == "OBJECTID").Selected = true;
                    F<Button>(editor, "button_Identifiers_Right").PerformClick();
                    F<Button>(editor, "button_Accept").PerformClick();
                });
                session.Dialog.projectToolStripButton_Save.PerformClick();

                // After the save, the reopened class must hold the query text, net.gdb as its data
                // source, OBJECTID as its only identifier field, and a first parameter with the
                // same name and textual flag.
                ISchematicElementClass stations = SchematicDatasetClass.Open(session.DatasetPath).GetSchematicElementClass("Stations");
                Assert.Equal("SELECT OBJECTID, KIND FROM Poles WHERE KIND = ?", stations.QueryString);
                Assert.Equal("net.gdb", stations.SchematicDataSource.Name);
                Assert.Equal(new[] { "OBJECTID" }, (string[])stations.IdentifierFieldNames);
                ISchematicQueryParameter saved = stations.SchematicQueryParameters.Next();
                Assert.Equal("SCH_DiagramName", saved.Name);
                Assert.True(saved.Textual);
            }
        }

        [Fact]
        public void InvalidQueryOfAQueryAttributeShowsTheErrorAndNoResults()
        {
            using (EditorSession session = Open("Network", "Feeders", "Stations", "Kind"))
            {
                List<string> messages = InQueryEditor(session.Get<EditAttribute>("editAttribute1"), editor =>
                {
                    // Cables is not a table of the geodatabase. Showing results leaves the grid
                    // unbound, and a message naming Cables is shown and answered OK.
                    F<TextBox>(editor, "textBox_Query").Text = "SELECT KIND FROM Cables";
                    F<Button>(editor, "button_ShowResults").PerformClick();
                    Assert.Null(F<DataGridView>(editor, "dataGridView_Results").DataSource);
                });
                Assert.Contains(messages, m => m.Contains("Cables"));
            }
        }
    }
}
