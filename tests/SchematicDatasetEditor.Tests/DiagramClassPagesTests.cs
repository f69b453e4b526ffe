/*
 * Tests the Associations, Layouts and Rules pages of a diagram class and its builder page. It
 * drives their controls and reaches their private fields and handlers through reflection, then
 * saves, closes and reopens the window to check that each value is shown again. Build gives
 * Feeders the builder created from StandardBuilder, with Stations associated. Traces gets the
 * builder created from NetworkDatasetBuilder, and Lines and Switches are associated with neither
 * class. Select and Pick pump messages after each selection so the pages and toolbar buttons
 * update before they are used. InSheet answers the modal property sheet that a button opens by
 * setting one property on it through a timer.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.CustomControls;
using Xunit;

namespace SchematicDatasetEditor.Tests
{
    /// <summary>The Associations, Layouts and Rules pages of a diagram class, and its builder.</summary>
    public class DiagramClassPagesTests
    {
        /// <summary>
        /// Class id strings passed to ClassRegistry.Create; the rule-type test relies on the two
        /// diagram classes getting different builders.
        /// </summary>
        private const string StandardBuilder = "8ED485A9-8E59-4F29-AE6C-8F4116B4534A";
        private const string NetworkDatasetBuilder = "1B9FA801-24FF-42D7-9F9E-44E9E4648EA9";

        private static void Build(SchematicDatasetClass dataset)
        {
            ISchematicDiagramClass feeders = dataset.CreateSchematicDiagramClass("Feeders");
            feeders.SchematicBuilder = (ISchematicBuilder)ClassRegistry.Create(StandardBuilder);
            dataset.CreateSchematicDiagramClass("Traces").SchematicBuilder = (ISchematicBuilder)ClassRegistry.Create(NetworkDatasetBuilder);
            feeders.AssociateSchematicElementClass(dataset.CreateSchematicElementClass("Stations", esriSchematicElementType.esriSchematicNodeType));
            dataset.CreateSchematicElementClass("Lines", esriSchematicElementType.esriSchematicLinkType);
            dataset.CreateSchematicElementClass("Switches", esriSchematicElementType.esriSchematicNodeType);
        }

        /// <summary>
        /// Returns the session so it can be chained after Open inside a using statement; DoEvents
        /// lets the tree selection fill the property pages.
        /// </summary>
        private static EditorSession Select(EditorSession session, string diagramClass)
        {
            session.Dialog.projectTreeView.SelectedNode = session.Node("Network", diagramClass);
            Application.DoEvents();
            return session;
        }

        /// <summary>
        /// Save runs before Close so closing has nothing unsaved to ask about. The old window is
        /// disposed before Open creates the new one that replaces Dialog, and Feeders is selected
        /// again so the pages show its values.
        /// </summary>
        private static void SaveAndReopen(EditorSession session)
        {
            session.Dialog.projectToolStripButton_Save.PerformClick();
            session.Answer(() => session.Dialog.Close());
            session.Dialog.Dispose();
            Select(session.Open(), "Feeders");
        }

        /// <summary>
        /// Looks the field up on the runtime type, public or not; a misspelt name makes GetField
        /// return null, so the test fails on the GetValue call.
        /// </summary>
        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// Setting CurrentCell to the row's first cell makes that row current, and DoEvents lets
        /// selection-dependent buttons update.
        /// </summary>
        private static void Pick(DataGridView grid, int row)
        {
            grid.CurrentCell = grid.Rows[row].Cells[0];
            Application.DoEvents();
        }

        /// <summary>Runs an action; the property sheet it opens gets the value set, then the answer (OK).</summary>
        private static void InSheet(Action action, string property, object value, DialogResult answer = DialogResult.OK)
        {
            // The timer ticks every 50 ms on the UI thread while the action runs the sheet's modal
            // loop. Shown is asserted at the end, so an action that opens no sheet fails the test.
            bool shown = false;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    PropertyGrid grid = form.Controls.OfType<PropertyGrid>().FirstOrDefault();
                    // Skips forms that have no PropertyGrid, are hidden, or already have a result,
                    // so a sheet that is closing is not set twice.
                    if (grid == null || !form.Visible || form.DialogResult != DialogResult.None) continue;
                    // Sets the value through the same property descriptors the grid uses, then
                    // closes the sheet with the requested answer.
                    TypeDescriptor.GetProperties(grid.SelectedObject)[property].SetValue(grid.SelectedObject, value);
                    form.DialogResult = answer;
                    shown = true;
                    break;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            Assert.True(shown);
        }

        [Fact]
        public void AssociationsCheckedAndUncheckedAreSavedAndShownAgain()
        {
            using (EditorSession session = Select(new EditorSession(Build).Open(), "Feeders"))
            {
                ListView list = session.Get<EditAssociations>("editAssociations1").associations_ListView;
                // Checking or unchecking an item changes the associations at once: the tree gains
                // Lines and loses Stations before anything is saved.
                list.Items["Lines"].Checked = true;
                list.Items["Stations"].Checked = false;
                Assert.NotNull(session.Node("Network", "Feeders", "Lines"));
                Assert.Null(session.Node("Network", "Feeders", "Stations"));

                SaveAndReopen(session);
                // The reopened window has new controls, so the list is fetched again.
                list = session.Get<EditAssociations>("editAssociations1").associations_ListView;
                Assert.True(list.Items["Lines"].Checked);
                Assert.False(list.Items["Stations"].Checked);
                Assert.NotNull(session.Node("Network", "Feeders", "Lines"));
            }
        }

        [Fact]
        public void AssociationsToolbarSelectsAllClearsAllSortsAndShowsTheItem()
        {
            using (EditorSession session = Select(new EditorSession(Build).Open(), "Feeders"))
            {
                session.Get<TabControl>("propertiesTabControl").SelectedTab = session.Get<TabPage>("tabPage_Associations");
                EditAssociations page = session.Get<EditAssociations>("editAssociations1");
                ISchematicDiagramClass feeders = ((ISchematicDiagramClassContainer)session.Loader.SchematicDataset).GetSchematicDiagramClass("Feeders");
                // Select all associates the three element classes Build created, leaving Select
                // all disabled; Clear all brings the count to zero.
                page.selectAll_ToolStripButton.PerformClick();
                Assert.Equal(3, feeders.AssociatedSchematicElementClasses.Count);
                Assert.False(page.selectAll_ToolStripButton.Enabled);
                page.clearAll_ToolStripButton.PerformClick();
                Assert.Equal(0, feeders.AssociatedSchematicElementClasses.Count);

                page.associations_ListView.Items["Switches"].Checked = true;
                // Checked-at-top is turned on only if it is off, and turned back afterwards, so
                // the sole checked item, Switches, must sort to the first row.
                ToolStripButton checkedAtTop = Field<ToolStripButton>(page, "checkedAtTop_ToolStripButton");
                bool wasAtTop = checkedAtTop.Checked;
                if (!wasAtTop) checkedAtTop.PerformClick();
                Assert.Equal("Switches", page.associations_ListView.Items[0].Name);
                if (!wasAtTop) checkedAtTop.PerformClick();

                page.associations_ListView.Items["Switches"].Selected = true;
                // Show selected item moves the tree selection to the element class node of the
                // selected list item.
                page.showSelectedItem_ToolStripButton.PerformClick();
                Assert.Equal("Switches", session.Dialog.projectTreeView.SelectedNode.Text);
            }
        }

        [Fact]
        public void LayoutSettingsChangedOnTheLayoutsPageAreSavedAndShownAgain()
        {
            using (EditorSession session = Select(new EditorSession(Build).Open(), "Feeders"))
            {
                EditLayouts page = session.Get<EditLayouts>("editLayouts1");
                DataGridView grid = Field<DataGridView>(page, "algorithms_DataGridView");
                int available = Field<DataGridViewColumn>(page, "visibleColumn").Index;
                int overridable = Field<DataGridViewColumn>(page, "editableColumn").Index;
                // Each row's Tag is the layout algorithm, and the standard builder lists these
                // four in this order.
                Assert.Equal(new[] { "Hierarchical", "Radial", "Grid", "Geographic" }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((ISchematicAlgorithm)r.Tag).Label));

                Pick(grid, 1);
                // The click handlers are called directly on row 1, Radial. Its Available value
                // goes from true to false and Overridable from false to true, which is what the
                // reopened grid shows on its first row.
                EditorSession.Call(page, "algorithms_DataGridView_CellContentClick", grid, new DataGridViewCellEventArgs(available, 1));
                EditorSession.Call(page, "algorithms_DataGridView_CellContentClick", grid, new DataGridViewCellEventArgs(overridable, 1));
                // Moving Radial up puts it at row 0 and Hierarchical at row 1, so the next Pick
                // selects Hierarchical for the sheet's LayerSpacing of 5.0.
                Field<ToolStripButton>(page, "moveUp_ToolStripButton").PerformClick();
                Pick(grid, 1);
                InSheet(() => Field<ToolStripButton>(page, "editProperties_ToolStripButton").PerformClick(), "LayerSpacing", 5.0);

                SaveAndReopen(session);
                page = session.Get<EditLayouts>("editLayouts1");
                grid = Field<DataGridView>(page, "algorithms_DataGridView");
                Assert.Equal(new[] { "Radial", "Hierarchical", "Grid", "Geographic" }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((ISchematicAlgorithm)r.Tag).Label));
                Assert.False((bool)grid.Rows[0].Cells[available].Value);
                Assert.True((bool)grid.Rows[0].Cells[overridable].Value);
                Assert.Equal(5.0, ((SchematicHierarchicalLayoutClass)grid.Rows[1].Tag).LayerSpacing);
            }
        }

        [Fact]
        public void LayoutWithNothingToEditCannotBeOverriddenNorEdited()
        {
            using (EditorSession session = Select(new EditorSession(Build).Open(), "Feeders"))
            {
                EditLayouts page = session.Get<EditLayouts>("editLayouts1");
                DataGridView grid = Field<DataGridView>(page, "algorithms_DataGridView");
                int overridable = Field<DataGridViewColumn>(page, "editableColumn").Index;
                // Row 3 is Geographic, which has no properties, so its Overridable cell is
                // read-only and Edit is disabled.
                Pick(grid, 3);
                Assert.True(grid.Rows[3].Cells[overridable].ReadOnly);
                Assert.False(Field<ToolStripButton>(page, "editProperties_ToolStripButton").Enabled);
                // Calling the click handler directly must still not set Overridable nor mark the
                // dataset changed.
                EditorSession.Call(page, "algorithms_DataGridView_CellContentClick", grid, new DataGridViewCellEventArgs(overridable, 3));
                Assert.False(((ISchematicAlgorithm)grid.Rows[3].Tag).Overridable);
                Assert.False(session.Loader.SchematicDataset.HasChanged);
            }
        }

        [Fact]
        public void RulesAddedChangedMovedActivatedEditedAndRemovedAreSavedAndShownAgain()
        {
            using (EditorSession session = Select(new EditorSession(Build).Open(), "Feeders"))
            {
                EditRules page = session.Get<EditRules>("editRules1");
                DataGridView grid = Field<DataGridView>(page, "rulesDataGridView");
                int active = Field<DataGridViewColumn>(page, "RulesActive").Index;
                ToolStripButton add = Field<ToolStripButton>(page, "rulesToolStripButton_Add");
                // Three added rules of the default type give three rows; the reopened grid shows
                // that the default type is Node Removal.
                add.PerformClick();
                add.PerformClick();
                add.PerformClick();
                Assert.Equal(3, grid.Rows.Count);

                Pick(grid, 1);
                // The handler is given a standalone ComboBox whose selection is Link Merge, and
                // the change is applied to the current row 1.
                ComboBox combo = new ComboBox();
                combo.Items.Add("Link Merge");
                combo.SelectedIndex = 0;
                EditorSession.Call(page, "rulesComboBox_SelectedIndexChanged", combo, EventArgs.Empty);
                EditorSession.Call(page, "rulesDataGridView_CellContentClick", grid, new DataGridViewCellEventArgs(active, 1));
                // Moving up puts Link Merge at row 0. Removing row 2 then leaves Link Merge
                // followed by one Node Removal rule, whose element class the sheet sets to
                // Switches.
                Field<ToolStripButton>(page, "rulesToolStripButton_MoveUp").PerformClick();
                Pick(grid, 2);
                Field<ToolStripButton>(page, "rulesToolStripButton_Remove").PerformClick();
                Pick(grid, 1);
                InSheet(() => Field<ToolStripButton>(page, "rulesToolStripButton_Edit").PerformClick(), "ElementClassName", "Switches");

                SaveAndReopen(session);
                grid = Field<DataGridView>(session.Get<EditRules>("editRules1"), "rulesDataGridView");
                ISchematicBuilderRule[] rules = grid.Rows.Cast<DataGridViewRow>().Select(r => (ISchematicBuilderRule)r.Tag).ToArray();
                Assert.Equal(new[] { "Link Merge", "Node Removal" }, rules.Select(r => r.SchematicRule.Name));
                Assert.True(rules.All(r => r.IsActive));
                Assert.True((bool)grid.Rows[1].Cells[active].Value);
                Assert.Equal("Switches", ((SchematicNodeRemovalRuleClass)rules[1].SchematicRule).ElementClassName);
            }
        }

        [Fact]
        public void RuleTypesAreThoseThatApplyToTheBuilder()
        {
            using (EditorSession session = Select(new EditorSession(Build).Open(), "Feeders"))
            {
                // The RulesType column object stays the same across selections, and its items
                // change with the selected class's builder, so only Traces offers Network
                // Expansion.
                DataGridViewComboBoxColumn types = Field<DataGridViewComboBoxColumn>(session.Get<EditRules>("editRules1"), "RulesType");
                Assert.DoesNotContain("Network Expansion", types.Items.Cast<string>());
                Select(session, "Traces");
                Assert.Contains("Network Expansion", types.Items.Cast<string>());
            }
        }

        [Fact]
        public void BuilderChosenForANewClassAndItsPropertiesAreSavedAndShownAgain()
        {
            using (EditorSession session = Select(new EditorSession(Build).Open(), "Feeders"))
            {
                // The new-class handler runs with the dataset node selected, and it shows the
                // diagram class page where the builder is chosen.
                session.Dialog.projectTreeView.SelectedNode = session.Node("Network");
                session.Call("menuItem_NewItem_NewDiagramClass_Click", null, EventArgs.Empty);
                EditDiagramClass page = session.Get<EditDiagramClass>("editDiagramClass1");
                Field<RadioButton>(page, "builder_RadioButton_XML").Checked = true;
                // OK creates the class with the default name NewDiagramClass and selects it in the
                // tree.
                Field<Button>(page, "ok_Button").PerformClick();
                Application.DoEvents();
                Assert.Equal("NewDiagramClass", session.Dialog.projectTreeView.SelectedNode.Text);
                // The page's Edit properties button opens a sheet for the new class's builder, and
                // KeepLinkVertices is set there.
                InSheet(() => EditorSession.Call(page, "editProperties_Button_Click", null, EventArgs.Empty), "KeepLinkVertices", true);

                SaveAndReopen(session);
                Select(session, "NewDiagramClass");
                page = session.Get<EditDiagramClass>("editDiagramClass1");
                Assert.True(Field<RadioButton>(page, "builder_RadioButton_XML").Checked);
                ISchematicDiagramClass created = ((ISchematicDiagramClassContainer)session.Loader.SchematicDataset).GetSchematicDiagramClass("NewDiagramClass");
                Assert.True(((SchematicBuilderClass)created.SchematicBuilder).KeepLinkVertices);
            }
        }

        [Fact]
        public void PropertySheetCancelPutsTheValuesBack()
        {
            using (EditorSession session = Select(new EditorSession(Build).Open(), "Feeders"))
            {
                EditDiagramClass page = session.Get<EditDiagramClass>("editDiagramClass1");
                ISchematicDiagramClass feeders = ((ISchematicDiagramClassContainer)session.Loader.SchematicDataset).GetSchematicDiagramClass("Feeders");
                // Cancel on the sheet must restore KeepLinkVertices to false and leave the page
                // unchanged.
                InSheet(() => EditorSession.Call(page, "editProperties_Button_Click", null, EventArgs.Empty), "KeepLinkVertices", true, DialogResult.Cancel);
                Assert.False(((SchematicBuilderClass)feeders.SchematicBuilder).KeepLinkVertices);
                Assert.False(page.HasChanged);
            }
        }
    }
}
