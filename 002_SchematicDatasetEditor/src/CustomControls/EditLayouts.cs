/*
 * Lists the layout algorithms of the assigned schematic diagram class in a grid, one row per
 * algorithm, showing its position, label and two checkboxes for available and overridable. Each
 * row's Tag holds its algorithm. The selection handler keeps _currentAlgorithm and
 * _currentDataGridViewRow pointing at the selected row, and the toolstrip handlers act on them;
 * the checkbox handler acts on the clicked row. Every edit first rewrites the affected rows through AddRow. UpdateAllProperties
 * then copies the whole grid back to the diagram class in row order and raises OnChange on the
 * first change after a load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.SchematicUI;
using ESRI.ArcGIS.SystemUI;

namespace SchematicDatasetEditor.CustomControls
{
    public partial class EditLayouts : UserControl
    {
        /// <summary>
        /// The template being edited. When it is null the grid stays empty and UpdateAllProperties
        /// writes nothing.
        /// </summary>
        private ISchematicDiagramClass _schematicDiagramClass;
        /// <summary>
        /// Kept in step with the selected row by the selection handler and cleared by
        /// LoadAlgorithms; every toolstrip and checkbox action reads it.
        /// </summary>
        private ISchematicAlgorithm _currentAlgorithm;
        private DataGridViewRow _currentDataGridViewRow;
        private ResourceUtilities _resUtils;
        /// <summary>
        /// Created on the first load. AddRow, EnableButtons and the edit handler call it without a
        /// null check; they reach it only once rows exist.
        /// </summary>
        private SchematicUtilities _schematicUtils;
        /// <summary>
        /// AddRow reads this when it styles each row, so rows loaded while read-only keep the
        /// column-level read-only state and color.
        /// </summary>
        private bool _isReadOnly;
        private bool _dockRightOrLeft;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditLayouts"/> class.
        /// </summary>
        public EditLayouts()
        {
            // The resource strings are applied after InitializeComponent, because the controls
            // must exist first.
            InitializeComponent();
            _resUtils = new ResourceUtilities(new System.ComponentModel.ComponentResourceManager(typeof(EditLayouts)));
            _resUtils.LoadResourceStrings(this);
            if (_dockRightOrLeft)
                _resUtils.DockRightOrLeft(this);
            algorithms_DataGridView.CellContentClick += new DataGridViewCellEventHandler(algorithms_DataGridView_CellContentClick);
            algorithms_DataGridView.SelectionChanged += new EventHandler(algorithms_DataGridView_SelectionChanged);
        }

        [Category("Layout")]
        [Description("Set this property True to set the Dock property on the control to the Right or Left depending on the " +
            "current culture.  If it is a right-to-left culture, the control is Docked to the Right; if not, the control is " +
            "Docked to the Left.  Note: If the control's Dock property is Fill, Top or Bottom, this property is ignored.")]
        public bool DockRightOrLeft
        {
            get { return _dockRightOrLeft; }
            set
            {
                // Setting false leaves Dock as it is; only true applies the culture-based docking.
                _dockRightOrLeft = value;
                if (!_dockRightOrLeft)
                    return;
                if (_resUtils == null)
                    _resUtils = new ResourceUtilities(new System.ComponentModel.ComponentResourceManager(typeof(EditLayouts)));
                _resUtils.DockRightOrLeft(this);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can change any properties from the user interface.
        /// </summary>
        /// <value><c>true</c> if this editor is readOnly; otherwise, <c>false</c>.</value>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                // Disabling the whole toolstrip blocks editing properties and moving rows; only
                // the checkbox columns need their own read-only state.
                editAlgorithm_ToolStrip.Enabled = !_isReadOnly;
                visibleColumn.ReadOnly = _isReadOnly;
                visibleColumn.DefaultCellStyle.BackColor = _isReadOnly ? SystemColors.Control : SystemColors.Window;
                editableColumn.ReadOnly = _isReadOnly;
                editableColumn.DefaultCellStyle.BackColor = _isReadOnly ? SystemColors.Control : SystemColors.Window;
            }
        }

        /// <summary>
        /// Gets or sets the schematic diagram class.
        /// </summary>
        /// <value>The schematic diagram class.</value>
        public ISchematicDiagramClass SchematicDiagramClass
        {
            get { return _schematicDiagramClass; }
            set
            {
                _schematicDiagramClass = value;
                // Reloading and then resetting HasChanged lets the first edit on the new class
                // raise OnChange again. Assigning null empties the grid.
                LoadAlgorithms();
                HasChanged = false;
            }
        }

        /// <summary>
        /// Loads the algorithms.
        /// </summary>
        private void LoadAlgorithms()
        {
            // The grid and the selection are cleared before the null check, so a null class still
            // leaves an empty grid.
            algorithms_DataGridView.Rows.Clear();
            _currentAlgorithm = null;
            _currentDataGridViewRow = null;

            Cursor = Cursors.WaitCursor;
            if (_schematicDiagramClass == null)
            {
                Cursor = Cursors.Default;
                return;
            }
            if (_schematicUtils == null)
                _schematicUtils = new SchematicUtilities();

            // Passing -1 appends each algorithm in the order it comes back, so the third one shows
            // the order number 3.
            foreach (ISchematicAlgorithm ia in _schematicUtils.GetAlgorithms(_schematicDiagramClass))
                AddRow(ia, -1);

            Cursor = Cursors.Default;
            // The handler ignores its arguments. Calling it here points the current fields and
            // button states at the rebuilt rows.
            algorithms_DataGridView_SelectionChanged(null, null);
        }

        /// <summary>
        /// Adds a row to the DataGridView.
        /// </summary>
        /// <param name="algorithm">The algorithm.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <returns></returns>
        private DataGridViewRow AddRow(ISchematicAlgorithm algorithm, int rowIndex)
        {
            // A negative index with an algorithm appends a new row. A non-negative index rewrites
            // that row in place. An index past the end, or a null algorithm, returns null and
            // changes nothing.
            if (rowIndex < 0 && algorithm != null)
                rowIndex = algorithms_DataGridView.Rows.Add();
            else if (rowIndex >= algorithms_DataGridView.RowCount)
                return null;

            if (algorithm == null)
                return null;

            DataGridViewRow row = algorithms_DataGridView.Rows[rowIndex];
            // The order number comes from the row position, not the algorithm. Rewriting row index
            // 1 always shows 2, which keeps numbering right after a swap.
            row.Cells[orderColumn.Index].Value = (rowIndex + 1);
            row.Cells[layoutColumn.Index].Value = algorithm.Label;
            row.Cells[visibleColumn.Index].Value = algorithm.Available;
            DataGridViewCell cell = row.Cells[editableColumn.Index];
            // When an algorithm's properties can't be edited, the cell shows unchecked whatever
            // its Overridable value is. UpdateAllProperties then writes false back to it.
            bool editProps = _schematicUtils.CanEditProperties(algorithm);
            if (editProps)
                cell.Value = algorithm.Overridable;
            else
                cell.Value = false;
            if (!_isReadOnly)
            {
                cell.ReadOnly = !editProps;
                cell.Style.BackColor = editProps ? SystemColors.Window : SystemColors.Control;
            }
            // The Tag links the row back to its algorithm for selection, moving and write-back.
            row.Tag = algorithm;
            return row;
        }

        /// <summary>
        /// Occurs when [on change].
        /// </summary>
        public event EventHandler OnChange;

        /// <summary>
        /// Raises the <see cref="E:Change">on Change</see> event.
        /// </summary>
        protected virtual void FireOnChangeEvent()
        {
            // Only the first change after HasChanged was cleared marks the dataset and raises the
            // event; later changes return here.
            if (HasChanged) return;
            HasChanged = true;

            if ((_schematicDiagramClass != null) && (_schematicDiagramClass.SchematicDataset != null))
                _schematicDiagramClass.SchematicDataset.HasChanged = true;

            if (OnChange != null)
                OnChange(this, new EventArgs());
        }

        /// <summary>
        /// Gets and sets a value indicating whether this instance has changed.
        /// </summary>
        /// <value><c>true</c> if this instance has changed; otherwise, <c>false</c>.</value>
        public bool HasChanged { get; set; }

        #region Selection Handling, Edit, and Move Algorithm events

        private void algorithms_DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the two checkbox columns react, and header clicks (row index -1) are ignored.
            if ((e.ColumnIndex != visibleColumn.Index && e.ColumnIndex != editableColumn.Index) || e.RowIndex < 0)
                return;
            if (_currentAlgorithm == null)
                return;
            DataGridViewRow r = ((DataGridView)sender).Rows[e.RowIndex];
            if (r.Cells[e.ColumnIndex].ReadOnly) return;
            // When this event fires, the cell's stored Value still holds its state before the
            // click, so the clicked flag is inverted here by hand. A visible value of true becomes
            // false.
            bool visible = (bool)r.Cells[visibleColumn.Index].Value;
            bool editable = (bool)r.Cells[editableColumn.Index].Value;
            if (e.ColumnIndex == visibleColumn.Index)
                visible = !visible;
            else if (e.ColumnIndex == editableColumn.Index)
                editable = !editable;
            // The new flags go to the clicked row's algorithm. AddRow then redraws the row from
            // it so that the cells match before UpdateAllProperties reads them back.
            ISchematicAlgorithm clickedAlgorithm = r.Tag as ISchematicAlgorithm;
            clickedAlgorithm.Available = visible;
            clickedAlgorithm.Overridable = editable;
            AddRow(clickedAlgorithm, r.Index);
            UpdateAllProperties();
        }

        private void algorithms_DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if ((algorithms_DataGridView.SelectedRows != null) && (algorithms_DataGridView.SelectedRows.Count > 0))
            {
                _currentDataGridViewRow = algorithms_DataGridView.SelectedRows[0];
                _currentAlgorithm = _currentDataGridViewRow.Tag as ISchematicAlgorithm;
            }
            else
            {
                _currentDataGridViewRow = null;
                _currentAlgorithm = null;
            }
            EnableButtons();
        }

        private void editProperties_ToolStripButton_Click(object sender, EventArgs e)
        {
            if (_currentAlgorithm == null || _schematicDiagramClass == null)
                return;

            // For a class that already exists, the algorithm gets the class name while its editor
            // is open. The name is set to null again after the editor closes.
            if (!_schematicUtils.IsNewClass(_schematicDiagramClass))
            {
                IDataset ds = _schematicDiagramClass as IDataset;
                if (ds != null)
                    _currentAlgorithm.SchematicDiagramClassName = ds.FullName as ISchematicDiagramClassName;
            }
            editProperties_ToolStripButton.Visible = (false);
            editProperties_ToolStripButton.Visible = (true);
            // The toolstrip is disabled while the property editor runs, and the grid is written
            // back only when the editor reports success.
            editAlgorithm_ToolStrip.Enabled = false;
            if (_schematicUtils.EditProperties(_currentAlgorithm, Handle.ToInt32()))
                UpdateAllProperties();
            _currentAlgorithm.SchematicDiagramClassName = null;
            editAlgorithm_ToolStrip.Enabled = true;
        }

        private void moveUp_ToolStripButton_Click(object sender, EventArgs e)
        {
            if ((_currentDataGridViewRow != null) && (_currentDataGridViewRow.Index > 0))
                MoveAlgorithm(true);
        }

        private void moveDown_ToolStripButton_Click(object sender, EventArgs e)
        {
            if ((_currentDataGridViewRow != null) && (_currentDataGridViewRow.Index < (algorithms_DataGridView.RowCount - 1)))
                MoveAlgorithm(false);
        }

        private void MoveAlgorithm(bool moveUp)
        {
            if (_currentDataGridViewRow == null || _currentAlgorithm == null)
                return;
            // The target is the neighbouring row. Moving the row at index 2 up gives 1, and an
            // index outside the grid stops the move.
            int i = algorithms_DataGridView.Rows.IndexOf(_currentDataGridViewRow) + (moveUp ? -1 : 1);
            if (i < 0 || i >= algorithms_DataGridView.RowCount) return;

            // don't worry about the algorithms order yet, UpdateAllProperties handles it
            DataGridViewRow row1 = (DataGridViewRow)_currentDataGridViewRow;
            ISchematicAlgorithm alg1 = _currentAlgorithm;
            DataGridViewRow row2 = algorithms_DataGridView.Rows[i];
            ISchematicAlgorithm alg2 = row2.Tag as ISchematicAlgorithm;
            // Swaps the two algorithms by rewriting each row with the other's algorithm, so the
            // row objects stay in place while their Tags, labels and order numbers change places.
            // With rows A, B, C and B selected, moving up gives B, A, C.
            AddRow(alg2, row1.Index);
            AddRow(alg1, row2.Index);
            UpdateAllProperties();
            // Selecting row2 moves the selection onto the moved algorithm's new row. The selection
            // handler then updates the current fields and buttons.
            row2.Selected = true;
            algorithms_DataGridView.CurrentCell = row2.Cells[0];
        }

        private void EnableButtons()
        {
            // With a single row both move buttons are disabled. The first row can't move up and
            // the last can't move down.
            editProperties_ToolStripButton.Enabled = (_currentAlgorithm != null && _schematicUtils.CanEditProperties(_currentAlgorithm));
            moveUp_ToolStripButton.Enabled = ((_currentDataGridViewRow != null) && (_currentDataGridViewRow.Index > 0));
            moveDown_ToolStripButton.Enabled = ((_currentDataGridViewRow != null) && (_currentDataGridViewRow.Index < (algorithms_DataGridView.RowCount - 1)));
        }

        private void UpdateAllProperties()
        {
            if (_schematicDiagramClass == null)
                return;
            Cursor = Cursors.WaitCursor;
            // A new enumeration is built from the rows in grid order and replaces the class's
            // algorithms as a whole, so row order becomes algorithm order. Rows whose Tag is not
            // an algorithm are skipped.
            IEnumSchematicAlgorithm enumAlgorithms = new EnumSchematicAlgorithmClass();
            foreach (DataGridViewRow r in algorithms_DataGridView.Rows)
            {
                ISchematicAlgorithm alg = r.Tag as ISchematicAlgorithm;
                if (alg != null)
                {
                    // The checkbox cells are the source for both flags, overwriting whatever each
                    // algorithm held before.
                    alg.Available = (bool)r.Cells[visibleColumn.Index].Value;
                    alg.Overridable = (bool)r.Cells[editableColumn.Index].Value;
                    enumAlgorithms.Add(alg);
                }
            }
            _schematicDiagramClass.SchematicAlgorithms = enumAlgorithms;
            FireOnChangeEvent();
            Cursor = Cursors.Default;
        }

        #endregion
    }
}
