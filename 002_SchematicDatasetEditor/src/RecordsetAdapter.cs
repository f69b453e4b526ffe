using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.Properties;

namespace SchematicDatasetEditor
{
    /// <summary>
    /// A helper class that will adapt an ISchematicRecordset into a DataSet/DataTable format.
    /// </summary>
    internal class RecordsetAdapter
    {
        private DataSet _dataSet;
        private DataTable _dataTable;
        private string _dataSetName = "SchematicRecordset";
        private string _tableName = "SchematicTable";
        private ISchematicRecordset _recordset;
        private int _recordsPerPage;
        private bool _firstRecordIsInRowCollection;
        private bool _lastRecordIsInRowCollection;
        private IList<IField> _queryFields;
        
        /// <summary>
        /// Create an instance of RecordsetAdapter.
        /// </summary>
        /// <param name="recordset"></param>
        /// <param name="dataSetName"></param>
        /// <param name="tableName"></param>
        /// <param name="recordsPerPage"></param>
        public RecordsetAdapter(ISchematicRecordset recordset, string dataSetName, string tableName, int recordsPerPage)
        {
            this._recordset = recordset;
            
            if (!String.IsNullOrEmpty(dataSetName))
            {
                this._dataSetName = dataSetName;
            }
            
            if (!String.IsNullOrEmpty(tableName))
            {
                this._tableName = tableName;
            }
            
            this._recordsPerPage = recordsPerPage;
            
            if (this._recordsPerPage < 0)
            {
                this._recordsPerPage = 0;
            }

            this.Fill();
        }

        /// <summary>
        /// Destroy an instance of RecordsetAdapter.
        /// </summary>
        ~RecordsetAdapter()
        {
            this._dataSet = null;
            this._dataTable = null;
            this._recordset = null;
            this._queryFields = null;
        }

        /// <summary>
        /// The DataSet within the RecordsetAdapter.
        /// </summary>
        public DataSet DataSet
        {
            get { return this._dataSet; }
        }

        /// <summary>
        /// The DataTable within the RecordsetAdapter.
        /// </summary>
        public DataTable DataTable
        {
            get { return this._dataTable; }
        }
        
        /// <summary>
        /// The number of DataRows in the RecordsetAdapter.
        /// </summary>
        public int RowCount
        {
            get
            {
                if (this._dataTable != null)
                {
                    return this._dataTable.Rows.Count;
                }
                
                return 0;
            }
        }
        
        /// <summary>
        /// Whether or not the first record in the recordset is in the DataTable.
        /// </summary>
        public bool FirstRecordIsInRowCollection
        {
            get { return this._firstRecordIsInRowCollection; }
        }

        /// <summary>
        /// Whether or not the last record in the recordset is in the DataTable.
        /// </summary>
        public bool LastRecordIsInRowCollection
        {
            get { return this._lastRecordIsInRowCollection; }
        }
        
        /// <summary>
        /// Return the number of records in the recordset.
        /// </summary>
        /// <returns>An integer that represents the number of records in the recordset.</returns>
        public int GetRecordCount()
        {
            if (this._recordset == null)
            {
                return 0;
            }
            
            int recordCount = 0;

            try
            {
                this._recordset.MoveFirst();
                
                while (!this._recordset.IsEOF)
                {
                    recordCount++;
                    this._recordset.MoveNext();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(
                    Settings.Default.VerboseErrorMessages ? error.ToString() : error.Message, 
                    error.Source, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Exclamation);
            }
            
            return recordCount;
        }
        
        /// <summary>
        /// A set of query fields within the adaptered recordset.
        /// </summary>
        public IList<IField> QueryFields
        {
            get
            {
                if (this._queryFields != null)
                {
                    return this._queryFields;
                }
                
                return new List<IField>();
            }
        }
        
        /// <summary>
        /// Fill the adaptered dataset.
        /// </summary>
        /// <returns>
        /// a number that represents the current page location within the adaptered recordset that was just filled.
        /// </returns>
        public int Fill()
        {
            return this.Fill(0);
        }

        /// <summary>
        /// Fill the adaptered dataset.
        /// </summary>
        /// <param name="pageIndex">
        /// A page location for the DataTable (i.e. first page, second page, third page).
        /// Passing 0 or less fills the first page.
        /// </param>
        /// <returns>
        /// A number that represents the current page location within the adaptered recordset that was just filled.
        /// </returns>
        public int Fill(int pageIndex)
        {
            if (this._recordset == null)
            {
                return 0;
            }
            
            this._dataSet = new DataSet(this._dataSetName);
            this._dataTable = new DataTable(this._tableName);
            this._firstRecordIsInRowCollection = false;
            this._lastRecordIsInRowCollection = false;
            
            try
            {
                this._queryFields = new List<IField>();
                this._dataTable.BeginLoadData();
                IFields fields = ((ISchematicRecordsetDesign)this._recordset).Fields;
            
                for (int i = 0; i < fields.FieldCount; i++)
                {
                    IField field = fields.get_Field(i);
                
                    this._queryFields.Add(field);
                
                    if (field.Type != esriFieldType.esriFieldTypeBlob && field.Type != esriFieldType.esriFieldTypeGeometry && field.Type != esriFieldType.esriFieldTypeRaster)
                    {
                        string columnName = field.Name + Environment.NewLine + FieldTypeName(field);
                        this._dataTable.Columns.Add(columnName, typeof(object));
                    }
                }
                
                this._dataSet.Tables.Add(this._dataTable);
                
                if (pageIndex <= 0)
                {
                    pageIndex = 0;
                    this._recordset.MoveFirst();
                }
                else
                {
                    RecordsetMove(pageIndex * this._recordsPerPage);
                    
                    while (this._recordset.IsEOF && pageIndex > 0)
                    {
                        pageIndex--;
                        RecordsetMove(pageIndex * this._recordsPerPage);
                    }
                }
                
                int numRows = 0;

                while (!this._recordset.IsEOF && (_recordsPerPage == 0 || numRows < this._recordsPerPage))
                {
                    int index = 0; 
                    DataRow dataRow = this._dataTable.NewRow();
                    
                    for (int i = 0; i < fields.FieldCount; i++)
                    {
                        IField field = fields.get_Field(i);
                    
                        if (field.Type != esriFieldType.esriFieldTypeBlob && field.Type != esriFieldType.esriFieldTypeGeometry && field.Type != esriFieldType.esriFieldTypeRaster)
                        {
                            dataRow[index++] = this._recordset.get_RecordValue(field.Name);
                        }
                    }
                    
                    this._dataTable.Rows.Add(dataRow);
                    numRows ++;
                    
                    if (pageIndex == 0 && numRows == 1)
                    {
                        this._firstRecordIsInRowCollection = true;
                    }
                    
                    this._recordset.MoveNext();
                }

                this._lastRecordIsInRowCollection = numRows > 0 && this._recordset.IsEOF;
            }
            catch (Exception error)
            {
                MessageBox.Show(
                    Settings.Default.VerboseErrorMessages ? error.ToString() : error.Message, 
                    error.Source, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Exclamation);
            }
            finally
            {
                if (this._dataTable != null)
                {
                    this._dataTable.EndLoadData();
                }
            }
            
            return pageIndex;
        }

        /// <summary>
        /// A helper method for moving to a certain record position.
        /// </summary>
        /// <param name="position">the position to move to.</param>
        private void RecordsetMove(int position)
        {
            this._recordset.MoveFirst();
            int index = 0;

            while (!this._recordset.IsEOF && index < position)
            {
                index ++;
                this._recordset.MoveNext();
            }
        }

        /// <summary>
        /// A helper method that cleans up the name returned for esriFieldType enums.
        /// </summary>
        /// <param name="field">A field of a certain type.</param>
        /// <returns>
        /// A string value that represents the field type without the "esriFieldType" gunk.
        /// </returns>
        private string FieldTypeName(IField field)
        {
            if (field == null)
            {
                return String.Empty;
            }
            
            string fieldTypeName = field.Type.ToString();
            int index = fieldTypeName.IndexOf("esriFieldType");
            
            if (index >= 0)
            {
                fieldTypeName = fieldTypeName.Remove(index, "esriFieldType".Length);
            }

            return fieldTypeName;
        }
    }
}
