/*
 * Shows the ordered builder rules of a schematic diagram class in a grid and lets the user add,
 * edit, remove, reorder, retype and switch those rules on or off. Assigning SchematicDiagramClass
 * fills _ruleTypes with the applicable rule types, reloads _orderedRules from the class's rule
 * container, and fills the grid. Each toolbar or grid action changes the dataset through
 * ISchematicBuilderRuleContainerEdit, reloads or updates _orderedRules, then redraws through
 * DisplayOrderedRules. Each row's Tag holds its rule, which is how GetSelectedRule maps the
 * selection back to the model. Changes are reported through FireOnChangeEvent, which raises
 * OnChange once until HasChanged is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.Properties;

namespace SchematicDatasetEditor.CustomControls
{
    /// <summary>
    /// The grid code assumes row i shows the rule whose OrderNumber is i + 1, so rows and
    /// _orderedRules must stay in the same order.
    /// </summary>
    public class EditRules : UserControl
    {
        /// <summary>
        /// MoveUp and MoveDown share MoveRuleOrder, which tells them apart by sender. Add, Edit and
        /// Remove are wired inside InitializeComponent instead.
        /// </summary>
        public EditRules()
        {
            InitializeComponent();

            // Resource strings are applied after InitializeComponent so that the controls they
            // label already exist.
            _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditRules)));
            _resUtils.LoadResourceStrings(this);
            if (_dockRightOrLeft)
                _resUtils.DockRightOrLeft(this);

            _schematicUtils = new SchematicUtilities();

            rulesToolStripButton_MoveUp.Click += MoveRuleOrder;
            rulesToolStripButton_MoveDown.Click += MoveRuleOrder;

            rulesDataGridView.EditingControlShowing += rulesDataGridView_EditingControlShowing;
            rulesDataGridView.CellContentClick += rulesDataGridView_CellContentClick;
            rulesDataGridView.SelectionChanged += rulesDataGridView_SelectionChanged;
        }

        #region Private members
        private ISchematicDiagramClass _schematicDiagramClass;
        /// <summary>
        /// Rule types offered in the type drop-down, rebuilt by GetRuleTypes whenever a diagram
        /// class is assigned; non-null from then on.
        /// </summary>
        private IList<ISchematicRule> _ruleTypes;
        /// <summary>
        /// Mirror of the container's rules in order-number order; reloaded after insert, delete and
        /// move, but appended to directly on a plain add.
        /// </summary>
        private IList<ISchematicBuilderRule> _orderedRules;
        private ResourceUtilities _resUtils;
        private bool _isReadOnly;
        private bool _dockRightOrLeft;
        private SchematicUtilities _schematicUtils;

        /// <summary>
        /// Must run after GetRuleTypes, because the combo items come from _ruleTypes and
        /// DisplayOrderedRules only sets a type cell when its name is among those items.
        /// </summary>
        private void LoadRules()
        {
            // Remove everything currently on the table and
            // populate it with the restored list of rules.

            rulesDataGridView.Rows.Clear();

            // Get the available rule types and add to the
            // drop-down list in each row of the DataGridView.

            var cellRuleType = (DataGridViewComboBoxColumn) rulesDataGridView.Columns[RulesType.Index];
            // Clearing first keeps names from piling up when another diagram class is assigned.
            cellRuleType.Items.Clear();
            if (_ruleTypes != null && _ruleTypes.Count > 0)
                foreach (ISchematicRule ruleType in _ruleTypes)
                    cellRuleType.Items.Add(ruleType.Name);

            DisplayOrderedRules();
        }

        /// <summary>
        /// Full rebuild that selects the first row.
        /// </summary>
        private void DisplayOrderedRules()
        {
            DisplayOrderedRules(-1, 1);
        }

        /// <summary>
        /// Refreshes a single existing row and selects it.
        /// </summary>
        private void DisplayOrderedRules(int updateRuleNumber)
        {
            DisplayOrderedRules(updateRuleNumber, updateRuleNumber);
        }

        /// <summary>
        /// A negative updateRuleNumber clears and rebuilds every row, then selects row
        /// ruleNumberToSelect (1-based). A positive value rewrites only that row, which must
        /// already exist. A value of 0 takes the single-row branch and returns there without
        /// touching any row.
        /// </summary>
        private void DisplayOrderedRules(int updateRuleNumber, int ruleNumberToSelect)
        {
            DataGridViewRowCollection rows = rulesDataGridView.Rows;

            if (updateRuleNumber < 0)
                rows.Clear();

            // With a negative number the rows are already cleared, so a null list leaves an empty
            // grid with only the buttons updated.
            if (_orderedRules == null || updateRuleNumber > _orderedRules.Count)
            {
                EnableButtons();
                return;
            }

            DataGridViewRow row = null;

            if (updateRuleNumber < 0)
            {
                // Add details about each ordered rule to a table row.

                foreach (ISchematicBuilderRule orderedRule in _orderedRules)
                {
                    int rowIndex = rows.Add();
                    row = rows[rowIndex];
                    row.Tag = orderedRule;
                    row.Cells[RulesOrder.Index].Value = orderedRule.OrderNumber;
                    row.Cells[RulesDescription.Index].Value = orderedRule.SchematicRule.Description;
                    row.Cells[RulesActive.Index].Value = orderedRule.IsActive; // set the checkbox according to isActive

                    // Find the rule item in the drop-down list.
                    DataGridViewComboBoxColumn cellRuleType = (DataGridViewComboBoxColumn) rulesDataGridView.Columns[RulesType.Index];
                    // Items hold rule names; the cell is given the list's own item so the value
                    // matches exactly. An unknown name leaves the cell empty.
                    int itemIndex = cellRuleType.Items.IndexOf(orderedRule.SchematicRule.Name);
                    if (itemIndex >= 0)
                        row.Cells[RulesType.Index].Value = cellRuleType.Items[itemIndex];
                }

                // Select the rule numbered ruleNumberToSelect (or the first one).

                if (rows.Count > 0)
                {
                    // Example: removing rule 1 asks for rule 0, so ruleToSelect is -1 and falls
                    // back to the first row.
                    int ruleToSelect = ruleNumberToSelect - 1;
                    if (ruleToSelect < 0 || ruleToSelect > rows.Count - 1)
                        ruleToSelect = 0;
                    row = rows[ruleToSelect];
                }
            }
            else
            {
                // Update the existing row of the specific rule.

                int index = updateRuleNumber - 1;
                // Guards the indexing below; e.g. with 3 rules, updateRuleNumber 4 gives index 3
                // and returns.
                if (index < 0 || index > _orderedRules.Count - 1)
                    return;
                ISchematicBuilderRule orderedRule = _orderedRules[index];

                // Row index equals order number minus one, the same index used for _orderedRules.
                row = rows[updateRuleNumber - 1];
                row.Tag = orderedRule;
                row.Cells[RulesOrder.Index].Value = orderedRule.OrderNumber;
                row.Cells[RulesDescription.Index].Value = orderedRule.SchematicRule.Description;
                row.Cells[RulesActive.Index].Value = orderedRule.IsActive; // set the checkbox according to isActive

                // Find the rule item in the drop-down list.
                DataGridViewComboBoxColumn cellRuleType = (DataGridViewComboBoxColumn) rulesDataGridView.Columns[RulesType.Index];
                int itemIndex = cellRuleType.Items.IndexOf(orderedRule.SchematicRule.Name);
                if (itemIndex >= 0)
                    row.Cells[RulesType.Index].Value = cellRuleType.Items[itemIndex];
            }

            // Select the row.

            if (row != null)
            {
                row.Selected = true;
                // Moving the current cell to the row takes keyboard focus there. RefreshEdit
                // redraws any open editor with the new values.
                rulesDataGridView.CurrentCell = row.Cells[0];
                rulesDataGridView.RefreshEdit();
            }

            EnableButtons();
        }

        /// <summary>
        /// Button states follow the selected rule. Example: with 3 rows and rule 3 selected, MoveUp
        /// is enabled (3 &gt; 1) and MoveDown is disabled (3 &lt; 3 fails).
        /// </summary>
        private void EnableButtons()
        {
            // In read-only mode the whole tool strip is already disabled by IsReadOnly.
            if (_isReadOnly)
                return;

            ISchematicBuilderRule orderedRule = GetSelectedRule();

            // Enable buttons based upon whether there is a current rule defined.

            foreach (ToolStripItem tsi in rulesToolStrip.Items)
            {
                if (tsi is ToolStripButton)
                {
                    var tsb = (ToolStripButton) tsi;
                    if (tsb == rulesToolStripButton_Add)
                        tsb.Enabled = true;
                    else if (tsb == rulesToolStripButton_Edit)
                        tsb.Enabled = _schematicUtils.CanEditProperties(orderedRule);
                    else if (tsb == rulesToolStripButton_MoveUp)
                        tsb.Enabled = (orderedRule != null && orderedRule.OrderNumber > 1);
                    else if (tsb == rulesToolStripButton_MoveDown)
                        tsb.Enabled = (orderedRule != null && orderedRule.OrderNumber < rulesDataGridView.Rows.Count);
                    else if (tsb == rulesToolStripButton_Remove)
                        tsb.Enabled = (orderedRule != null);
                }
            }
        }
        #endregion

        #region Rule modification methods
        /// <summary>
        /// insertOrderNumber -1 appends a rule; any other value inserts it at that order number and
        /// reloads the whole list from the container. Returns null when there is no diagram class,
        /// the class is not editable, no rule type exists, the type cannot be created, or creation
        /// throws.
        /// </summary>
        private ISchematicBuilderRule AddOrderedRule(UID ruleType, int insertOrderNumber)
        {
            if (_schematicDiagramClass == null)
                return null;

            ISchematicBuilderRule orderedRule = null;

            try
            {
                // Add (or insert) a new schematic builder rule in the dataset...

                var sbRuleContainerEdit = _schematicDiagramClass as ISchematicBuilderRuleContainerEdit;
                if (sbRuleContainerEdit != null)
                {
                    // Create the rule based upon the selected rule type (or default to the first type).

                    if (ruleType == null && _ruleTypes.Count > 0)
                        ruleType = _ruleTypes[0].ClassID;
                    if (ruleType == null)
                        return null;
                    var rule = Global.CreateObjectFromClassID(ruleType) as ISchematicRule;
                    if (rule == null)
                        return null;

                    // Add or insert the rule into the diagram class.

                    if (insertOrderNumber == -1)
                        orderedRule = sbRuleContainerEdit.AddSchematicBuilderRule();
                    else
                        orderedRule = sbRuleContainerEdit.InsertSchematicBuilderRule(insertOrderNumber);

                    // A new rule starts inactive; the Edit handler activates it after a successful
                    // property edit.
                    orderedRule.IsActive = false;
                    orderedRule.SchematicRule = rule;

                    // Add it to the list.

                    if (insertOrderNumber == -1)
                    {
                        if (_orderedRules == null)
                            _orderedRules = new List<ISchematicBuilderRule>();
                        _orderedRules.Add(orderedRule);
                    }
                    else
                        GetOrderedRules();

                    FireOnChangeEvent();
                }
            }
            catch (Exception ex)
            {
                var resMgr = new ResourceUtilities(Resources.ResourceManager);
                MessageBox.Show(
                    resMgr.ReplaceMacros(Resources.error_CreatingItem_Message, new[]
                        {
                            Resources.item_BuilderRule_singular.ToLower(CultureInfo.CurrentUICulture),
                            Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message
                        }),
                    Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // If the builder rule was created before the failure, it is deleted from the
                // dataset again. The change event is raised a second time, which does nothing if
                // it already fired.
                if (orderedRule != null)
                {
                    orderedRule.Delete();
                    orderedRule = null;
                    FireOnChangeEvent();
                }
            }

            return orderedRule;
        }

        /// <summary>
        /// Returns the number of remaining rules, or -1 for a null rule. If the delete throws, a
        /// message is shown and the list is not reloaded.
        /// </summary>
        private int RemoveOrderedRule(ISchematicBuilderRule pRule)
        {
            if (pRule == null)
                return -1;

            try
            {
                pRule.Delete();
                GetOrderedRules();
                FireOnChangeEvent();
            }
            catch (Exception ex)
            {
                ResourceUtilities resMgr = new ResourceUtilities(Resources.ResourceManager);
                string ruleName = "SchematicBuilderRule";
                if (pRule != null && pRule.SchematicRule != null)
                    ruleName = pRule.SchematicRule.Name;
                MessageBox.Show(
                    resMgr.ReplaceMacros(Resources.error_DeletingObject_Message,
                                         new[] {ruleName, Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message}),
                    Resources.error_DeletingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return _orderedRules.Count;
        }

        /// <summary>
        /// orderNumber is the 1-based target position. The list is reloaded afterwards so its order
        /// matches the container.
        /// </summary>
        private void MoveOrderedRule(ISchematicBuilderRule pRule, int orderNumber)
        {
            if (pRule == null || _schematicDiagramClass == null)
                return;

            try
            {
                var sbRuleContainerEdit = _schematicDiagramClass as ISchematicBuilderRuleContainerEdit;
                if (sbRuleContainerEdit != null)
                {
                    sbRuleContainerEdit.MoveSchematicBuilderRule(pRule, orderNumber);

                    GetOrderedRules();

                    FireOnChangeEvent();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message,
                                Resources.error_MovingRules_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Swaps the rule object inside the same builder rule, so the order number stays the same.
        /// The rule is deactivated, the same state AddOrderedRule gives a new rule. Returns the
        /// input unchanged when the type cannot be created.
        /// </summary>
        private ISchematicBuilderRule AlterOrderedRuleType(ISchematicBuilderRule pOrderedRule, UID ruleType)
        {
            if (pOrderedRule == null || ruleType == null)
                return pOrderedRule;

            var sbRuleContainerEdit = _schematicDiagramClass as ISchematicBuilderRuleContainerEdit;
            if (sbRuleContainerEdit != null)
            {
                var rule = Global.CreateObjectFromClassID(ruleType) as ISchematicRule;
                if (rule != null)
                {
                    pOrderedRule.SchematicRule = rule;
                    pOrderedRule.IsActive = false;
                    FireOnChangeEvent();
                }
            }

            return pOrderedRule;
        }

        /// <summary>
        /// Linear search by Name; the first match wins, and -1 means the name is empty, null or
        /// unknown.
        /// </summary>
        private int IndexOfRuleType(string ruleName)
        {
            if (String.IsNullOrEmpty(ruleName) || _ruleTypes.Count == 0)
                return -1;

            foreach (ISchematicRule ruleType in _ruleTypes)
                if (ruleType.Name == ruleName)
                    return _ruleTypes.IndexOf(ruleType);

            return -1;
        }

        private ISchematicRule GetRuleType(string ruleName)
        {
            int ruleIndex = IndexOfRuleType(ruleName);
            if (ruleIndex < 0)
                return null;
            return _ruleTypes[ruleIndex];
        }

        /// <summary>
        /// Range-checked lookup that returns null instead of throwing.
        /// </summary>
        private ISchematicRule GetRuleType(int ruleIndex)
        {
            if (_ruleTypes.Count == 0 || ruleIndex < 0 || ruleIndex > _ruleTypes.Count - 1)
                return null;
            return _ruleTypes[ruleIndex];
        }

        /// <summary>
        /// An empty string stands for an out-of-range index.
        /// </summary>
        private string GetRuleTypeName(int ruleIndex)
        {
            ISchematicRule rule = GetRuleType(ruleIndex);
            return rule != null ? rule.Name : String.Empty;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// The row is appended before DisplayOrderedRules because the single-row update indexes an
        /// existing row. Example: with 3 rules, the new rule gets number 4, the grid grows to 4
        /// rows, and rows[3] is filled and selected.
        /// </summary>
        private void rulesToolStripButton_Add_Click(object sender, EventArgs e)
        {
            // Add a new rule, default à priori.

            ISchematicBuilderRule orderedRule = AddOrderedRule(null, -1);
            if (orderedRule == null)
                return;

            // Add a new row to the table and display it.

            rulesDataGridView.Rows.Add();
            DisplayOrderedRules(orderedRule.OrderNumber);
        }

        /// <summary>
        /// Only rules implementing ISchematicRuleDesign can be edited. The diagram class is
        /// attached first, and the rule is detached again whether or not the edit was accepted.
        /// </summary>
        private void rulesToolStripButton_Edit_Click(object sender, EventArgs e)
        {
            // Get the currently highlighted table row.

            ISchematicBuilderRule orderedRule = GetSelectedRule();
            if (orderedRule == null)
                return;

            // Verify that the cell contains a design rule.

            var ruleDesign = orderedRule.SchematicRule as ISchematicRuleDesign;
            if (ruleDesign == null)
                return;

            // Set the diagram class and open the property editor.

            ruleDesign.SchematicDiagramClass = _schematicDiagramClass;
            // The control's window handle is passed as the owner of the property editor. Accepting
            // the edit activates the rule.
            if (_schematicUtils.EditProperties(orderedRule.SchematicRule, Handle.ToInt32()))
            {
                orderedRule.IsActive = true;
                DisplayOrderedRules(orderedRule.OrderNumber);
                FireOnChangeEvent();
            }
            ruleDesign.Detach();
        }

        /// <summary>
        /// The row above the removed rule is selected. Example: removing rule 3 rebuilds the grid
        /// and selects rule 2; removing rule 1 falls back to the first row.
        /// </summary>
        private void rulesToolStripButton_Remove_Click(object sender, EventArgs e)
        {
            // Get the currently highlighted table row.

            ISchematicBuilderRule orderedRule = GetSelectedRule();
            if (orderedRule == null)
                return;

            int orderNumberToSelect = orderedRule.OrderNumber;

            RemoveOrderedRule(orderedRule);

            DisplayOrderedRules(-1, orderNumberToSelect - 1);
        }

        /// <summary>
        /// Selection follows the moved rule. Example: moving rule 2 up targets number 1, the
        /// container moves it, and the rebuilt grid selects row 1.
        /// </summary>
        private void MoveRuleOrder(object sender, EventArgs e)
        {
            // Get the currently highlighted table row.

            ISchematicBuilderRule orderedRule = GetSelectedRule();
            if (orderedRule == null || _orderedRules == null)
                return;

            int orderNumber;
            // Only the two move buttons are wired here, so any other sender counts as MoveDown.
            if ((ToolStripButton) sender == rulesToolStripButton_MoveUp)
            {
                orderNumber = orderedRule.OrderNumber - 1;
                if (orderNumber < 1)
                    return;
            }
            else
            {
                orderNumber = orderedRule.OrderNumber + 1;
                if (orderNumber > _orderedRules.Count)
                    return;
            }

            MoveOrderedRule(orderedRule, orderNumber);

            DisplayOrderedRules(-1, orderNumber);
        }

        private void rulesDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// DataGridView reuses its editing control, so the handler is removed before being added.
        /// This keeps it from being attached several times.
        /// </summary>
        private void rulesDataGridView_EditingControlShowing(object sender,
                                                             DataGridViewEditingControlShowingEventArgs e)
        {
            // Handle a combo-box selection update.

            if (!_isReadOnly && e.Control is ComboBox)
            {
                var comboBox = (ComboBox) e.Control;
                comboBox.SelectedIndexChanged -= rulesComboBox_SelectedIndexChanged;
                comboBox.SelectedIndexChanged += rulesComboBox_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Fires whenever the drop-down's index changes. The name check below ignores selections
        /// that match the current type, so the rule is not recreated needlessly.
        /// </summary>
        private void rulesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update the currently highlighted rule (row).

            ISchematicBuilderRule orderedRule = GetSelectedRule();
            if (orderedRule == null)
                return;

            // Get the new rule type from the combo box.

            string ruleName;
            var comboBox = (ComboBox) sender;
            if (comboBox != null && comboBox.SelectedItem != null)
                ruleName = comboBox.SelectedItem.ToString();
            else
                return;

            // Get the type for the rule from the current rule type collection.

            if (ruleName == orderedRule.SchematicRule.Name)
                return;

            ISchematicRule ruleType = GetRuleType(ruleName);
            if (ruleType == null)
                return;

            // The result is non-null because a non-null rule was passed in.
            orderedRule = AlterOrderedRuleType(orderedRule, ruleType.ClassID);

            DisplayOrderedRules(orderedRule.OrderNumber);
        }

        /// <summary>
        /// The code treats the check box cell's Value as the state before the click and sets
        /// IsActive to the opposite. DisplayOrderedRules then rewrites the cell from IsActive, and
        /// the change event fires only if the state actually changed.
        /// </summary>
        private void rulesDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ignore all but the checkbox column.

            if (_isReadOnly || e.ColumnIndex != RulesActive.Index || e.RowIndex < 0)
                return;

            // Turn on (or off) the selected rule.

            ISchematicBuilderRule orderedRule = GetSelectedRule();
            if (orderedRule == null)
                return;

            bool wasActive = orderedRule.IsActive;

            var sendingGrid = (DataGridView) sender;
            DataGridViewRow row = sendingGrid.Rows[e.RowIndex];
            // The cell always holds a bool because every displayed row sets it from IsActive.
            orderedRule.IsActive = !(bool)row.Cells[RulesActive.Index].Value;

            DisplayOrderedRules(orderedRule.OrderNumber);

            if (wasActive != orderedRule.IsActive)
                FireOnChangeEvent();
        }
        #endregion

        #region Private code
        /// <summary>
        /// MultiSelect is off, so at most one row is selected. A row whose Tag is not yet set
        /// yields null.
        /// </summary>
        private ISchematicBuilderRule GetSelectedRule()
        {
            // Get the currently selected row in the rules table.

            DataGridViewRow selectedRow = null;
            if (rulesDataGridView.SelectedRows != null && rulesDataGridView.SelectedRows.Count > 0)
                selectedRow = rulesDataGridView.SelectedRows[0];

            // Return the object (rule) that the row represents.

            return selectedRow != null ? (selectedRow.Tag as ISchematicBuilderRule) : null;
        }

        /// <summary>
        /// Builds the list from every registered rule category object. A type with a filter is kept
        /// only if CanApply accepts the class's builder; types without a filter, or with no
        /// builder, are always kept. The list is empty rather than null when there is no diagram
        /// class.
        /// </summary>
        private void GetRuleTypes()
        {
            _ruleTypes = new List<ISchematicRule>();

            if (_schematicDiagramClass == null)
                return;

            ISchematicBuilder sb = _schematicDiagramClass.SchematicBuilder;
            var ruleTypes = _schematicUtils.GetCategoryObjects(CategoryID.CATID_SchematicRules);
            foreach (ISchematicRule rt in ruleTypes)
            {
                bool canApply = true;
                if (sb != null && rt is ISchematicRuleFilter)
                    canApply = ((ISchematicRuleFilter)rt).CanApply(sb);
                if (canApply)
                    _ruleTypes.Add(rt);
            }
        }

        /// <summary>
        /// Reset rewinds the enumerator so Next walks from the first rule; the walk ends at the
        /// first null. A failure shows a message and leaves an empty list.
        /// </summary>
        private void GetOrderedRules()
        {
            _orderedRules = new List<ISchematicBuilderRule>();

            if (_schematicDiagramClass == null)
                return;

            try
            {
                // Verify that the selected item from the dataset is a
                // diagram class that supports a list of schematic rules.

                var sbContainer = _schematicDiagramClass as ISchematicBuilderRuleContainer;
                if (sbContainer == null)
                    return;

                // Get a list of schematic rules, ordered by the rule number.

                IEnumSchematicBuilderRule sbRules = sbContainer.OrderedSchematicBuilderRules;
                if (sbRules == null)
                    return;

                // Clear the existing list and rebuild.

                sbRules.Reset();
                ISchematicBuilderRule orderedRule = sbRules.Next();
                while (orderedRule != null)
                {
                    _orderedRules.Add(orderedRule);
                    orderedRule = sbRules.Next();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message,
                                Resources.error_LoadingRules_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                _orderedRules = new List<ISchematicBuilderRule>();
            }
        }
        #endregion

        #region Public members

        #region Public properties
        [Category("Layout"),
         Description(
             "Set this property True to set the Dock property on the control to the Right or Left depending on the current culture.  If it is a right-to-left culture, the control is Docked to the Right; if not, the control is Docked to the Left.  Note: If the control's Dock property is Fill, Top or Bottom, this property is ignored.")
        ]
        public bool DockRightOrLeft
        {
            // Clearing the flag does not undo an earlier docking.
            get { return _dockRightOrLeft; }
            set
            {
                _dockRightOrLeft = value;
                if (!_dockRightOrLeft)
                    return;

                // Recreates the helper when it was released, e.g. after Dispose.
                if (_resUtils == null)
                    _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof (EditRules)));
                _resUtils.DockRightOrLeft(this);
            }
        }

        /// <summary>
        /// Disables the toolbar and greys out the type and active columns. The order and
        /// description columns are always read-only, as set in InitializeComponent.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                rulesToolStrip.Enabled = !_isReadOnly;
                RulesType.ReadOnly = _isReadOnly;
                RulesType.DefaultCellStyle.BackColor = _isReadOnly ? SystemColors.Control : SystemColors.Window;
                RulesActive.ReadOnly = _isReadOnly;
                RulesActive.DefaultCellStyle.BackColor = _isReadOnly ? SystemColors.Control : SystemColors.Window;
            }
        }

        /// <summary>
        /// Order matters: rule types, then ordered rules, then LoadRules, which needs both.
        /// HasChanged is cleared last so loading does not count as an edit.
        /// </summary>
        public ISchematicDiagramClass SchematicDiagramClass
        {
            get { return _schematicDiagramClass; }
            set
            {
                _schematicDiagramClass = value;

                if (_schematicUtils == null)
                    _schematicUtils = new SchematicUtilities();

                GetRuleTypes();
                GetOrderedRules();
                LoadRules();
                HasChanged = false;
            }
        }

        /// <summary>
        /// True when no class is assigned. In read-only mode it is true only if rules already
        /// exist; otherwise only if at least one rule type applies.
        /// </summary>
        public bool RulesApply
        {
            get
            {
                if (_schematicDiagramClass == null)
                    return true;
                if (_isReadOnly)
                    return _orderedRules != null && _orderedRules.Count > 0;
                return _ruleTypes != null && _ruleTypes.Count > 0;
            }
        }
        #endregion

        #region Public methods and event
        public event EventHandler OnChange;
        /// <summary>
        /// Fires once per change cycle; the owner must set HasChanged back to false to hear the
        /// next change. The dataset is also marked as changed.
        /// </summary>
        protected virtual void FireOnChangeEvent()
        {
            if (HasChanged)
                // already set
                return;
            HasChanged = true;
            if (_schematicDiagramClass != null && _schematicDiagramClass.SchematicDataset != null)
                _schematicDiagramClass.SchematicDataset.HasChanged = true;
            if (OnChange != null)
                OnChange(this, new EventArgs());
        }

        public bool HasChanged { get; set; }
        #endregion
        #endregion

        #region Overridden members
        /// <summary>
        /// Releases references to dataset objects and helpers along with the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                _schematicDiagramClass = null;
                _ruleTypes = null;
                _orderedRules = null;
                _resUtils = null;
                _schematicUtils = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private IContainer components;
        private ToolStrip rulesToolStrip;
        private ToolStripButton rulesToolStripButton_Add;
        private ToolStripButton rulesToolStripButton_Edit;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton rulesToolStripButton_MoveUp;
        private ToolStripButton rulesToolStripButton_MoveDown;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton rulesToolStripButton_Remove;
        private DataGridView rulesDataGridView;
        private DataGridViewTextBoxColumn RulesOrder;
        private DataGridViewComboBoxColumn RulesType;
        private DataGridViewTextBoxColumn RulesDescription;
        private DataGridViewCheckBoxColumn RulesActive;

        /// <summary>
        /// Users cannot add or delete rows, so rows only change through this code. RulesType is
        /// sorted, so drop-down positions differ from _ruleTypes indexes, which is why lookups go
        /// by name. MoveUp and MoveDown get their Click handler in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(EditRules));
            var orderCellStyle = new DataGridViewCellStyle();
            var descriptionCellStyle = new DataGridViewCellStyle();
            rulesToolStrip = new ToolStrip();
            rulesToolStripButton_Add = new ToolStripButton();
            rulesToolStripButton_Edit = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            rulesToolStripButton_MoveUp = new ToolStripButton();
            rulesToolStripButton_MoveDown = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            rulesToolStripButton_Remove = new ToolStripButton();
            rulesDataGridView = new DataGridView();
            RulesOrder = new DataGridViewTextBoxColumn();
            RulesType = new DataGridViewComboBoxColumn();
            RulesDescription = new DataGridViewTextBoxColumn();
            RulesActive = new DataGridViewCheckBoxColumn();
            rulesToolStrip.SuspendLayout();
            ((ISupportInitialize) rulesDataGridView).BeginInit();
            SuspendLayout();
            //
            // rulesToolStrip
            //
            rulesToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            rulesToolStrip.ImageScalingSize = new Size(32, 32);
            rulesToolStrip.Items.AddRange(new ToolStripItem[]
                {
                    rulesToolStripButton_Add,
                    rulesToolStripButton_Edit,
                    toolStripSeparator1,
                    rulesToolStripButton_MoveUp,
                    rulesToolStripButton_MoveDown,
                    toolStripSeparator2,
                    rulesToolStripButton_Remove
                });
            resources.ApplyResources(rulesToolStrip, "rulesToolStrip");
            rulesToolStrip.Name = "rulesToolStrip";
            //
            // rulesToolStripButton_Add
            //
            rulesToolStripButton_Add.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(rulesToolStripButton_Add, "rulesToolStripButton_Add");
            rulesToolStripButton_Add.Name = "rulesToolStripButton_Add";
            rulesToolStripButton_Add.Click += rulesToolStripButton_Add_Click;
            //
            // rulesToolStripButton_Edit
            //
            rulesToolStripButton_Edit.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(rulesToolStripButton_Edit, "rulesToolStripButton_Edit");
            rulesToolStripButton_Edit.Name = "rulesToolStripButton_Edit";
            rulesToolStripButton_Edit.Click += rulesToolStripButton_Edit_Click;
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            //
            // rulesToolStripButton_MoveUp
            //
            rulesToolStripButton_MoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(rulesToolStripButton_MoveUp, "rulesToolStripButton_MoveUp");
            rulesToolStripButton_MoveUp.Name = "rulesToolStripButton_MoveUp";
            //
            // rulesToolStripButton_MoveDown
            //
            rulesToolStripButton_MoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(rulesToolStripButton_MoveDown, "rulesToolStripButton_MoveDown");
            rulesToolStripButton_MoveDown.Name = "rulesToolStripButton_MoveDown";
            //
            // toolStripSeparator2
            //
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            //
            // rulesToolStripButton_Remove
            //
            rulesToolStripButton_Remove.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(rulesToolStripButton_Remove, "rulesToolStripButton_Remove");
            rulesToolStripButton_Remove.Name = "rulesToolStripButton_Remove";
            rulesToolStripButton_Remove.Click += rulesToolStripButton_Remove_Click;
            //
            // rulesDataGridView
            //
            rulesDataGridView.AllowUserToAddRows = false;
            rulesDataGridView.AllowUserToDeleteRows = false;
            rulesDataGridView.BackgroundColor = SystemColors.Control;
            rulesDataGridView.BorderStyle = BorderStyle.None;
            rulesDataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            rulesDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            rulesDataGridView.Columns.AddRange(new DataGridViewColumn[]
                {
                    RulesOrder,
                    RulesType,
                    RulesDescription,
                    RulesActive
                });
            resources.ApplyResources(rulesDataGridView, "rulesDataGridView");
            rulesDataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            rulesDataGridView.MultiSelect = false;
            rulesDataGridView.Name = "rulesDataGridView";
            rulesDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            rulesDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            rulesDataGridView.StandardTab = true;
            //
            // RulesOrder
            //
            RulesOrder.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            orderCellStyle.BackColor = SystemColors.Control;
            orderCellStyle.ForeColor = SystemColors.ControlText;
            RulesOrder.DefaultCellStyle = orderCellStyle;
            resources.ApplyResources(RulesOrder, "RulesOrder");
            RulesOrder.Name = "RulesOrder";
            RulesOrder.ReadOnly = true;
            RulesOrder.Resizable = DataGridViewTriState.False;
            RulesOrder.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // RulesType
            //
            RulesType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            RulesType.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            resources.ApplyResources(RulesType, "RulesType");
            RulesType.Name = "RulesType";
            RulesType.Resizable = DataGridViewTriState.False;
            RulesType.Sorted = true;
            //
            // RulesDescription
            //
            RulesDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            descriptionCellStyle.BackColor = SystemColors.Control;
            RulesDescription.DefaultCellStyle = descriptionCellStyle;
            resources.ApplyResources(RulesDescription, "RulesDescription");
            RulesDescription.Name = "RulesDescription";
            RulesDescription.ReadOnly = true;
            RulesDescription.Resizable = DataGridViewTriState.False;
            RulesDescription.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // RulesActive
            //
            RulesActive.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(RulesActive, "RulesActive");
            RulesActive.Name = "RulesActive";
            RulesActive.Resizable = DataGridViewTriState.False;
            //
            // EditRules
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(rulesDataGridView);
            Controls.Add(rulesToolStrip);
            DoubleBuffered = true;
            MinimumSize = new Size(200, 100);
            Name = "EditRules";
            rulesToolStrip.ResumeLayout(false);
            rulesToolStrip.PerformLayout();
            ((ISupportInitialize) rulesDataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
