/*
 * Lets the user change the SERVER, INSTANCE and DATABASE connection properties of every data
 * source listed under one Server tree node, then regroups the tree. The constructor collects the
 * DataSource children of the Server node and fills the text boxes from the first one. EnableOK
 * keeps OK disabled until there is at least one data source and the server and instance hold
 * non-blank text. On OK, the new properties are written into each data source's connection and the
 * dataset at the tree root is flagged as changed. MoveDataSourceNodes then either renames the
 * Server node or moves the data source nodes under an existing Server node whose name matches the
 * new properties token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;

namespace SchematicDatasetEditor.Dialogs
{
    /// <summary>
    /// Edits the connection properties (server, instance, database) shared by the data sources of a Server node,
    /// and moves their nodes under the Server node of the new properties
    /// </summary>
    public partial class ConnectionPropertiesEditorDialog : Form
    {
        private ProjectViewItem _serverPvItem;
        /// <summary>
        /// Filled once in the constructor; later steps read index 0 without a check, which is only
        /// reachable because EnableOK keeps OK disabled while the list is empty.
        /// </summary>
        private IList<ProjectViewItem> _dataSourcePvItems = new List<ProjectViewItem>();
        private SchematicUtilities _schematicUtils;
        private ResourceUtilities _resUtils;

        public ConnectionPropertiesEditorDialog(ProjectViewItem serverPvItem)
        {
            InitializeComponent();
            _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(ConnectionPropertiesEditorDialog)));
            _resUtils.LoadResourceStrings(this);
            _schematicUtils = new SchematicUtilities();

            if (serverPvItem == null) throw new ArgumentNullException("serverPvItem");
            _serverPvItem = serverPvItem;

            // A Server item with no tree node leaves the list empty, so OK stays disabled and the
            // text boxes stay blank.
            if (serverPvItem.TreeNode != null)
            {
                foreach (TreeNode node in serverPvItem.TreeNode.Nodes)
                {
                    ProjectViewItem pvItem = node.Tag as ProjectViewItem;
                    // Only children tagged as DataSource items are edited and other children are
                    // skipped; the list box shows the same items in the same order.
                    if (pvItem != null && pvItem.ItemType == ItemType.DataSource)
                    {
                        _dataSourcePvItems.Add(pvItem);
                        dataSources_ListBox.Items.Add(pvItem.Text);
                    }
                }
            }

            if (_dataSourcePvItems.Count > 0)
            {
                // Only the first data source is read; on OK, differing values in the other data
                // sources are overwritten with what the text boxes hold.
                ISchematicDataSource dataSource = (ISchematicDataSource)_dataSourcePvItems[0].SchematicObject;
                server_TextBox.Text = _schematicUtils.GetProperty(dataSource, "SERVER");
                instance_TextBox.Text = _schematicUtils.GetProperty(dataSource, "INSTANCE");
                database_TextBox.Text = _schematicUtils.GetProperty(dataSource, "DATABASE");
            }
            EnableOK();
        }

        /// <summary>
        /// The node of the first edited data source, after OK
        /// </summary>
        public TreeNode FirstDataSourceNode { get; private set; }

        private void EnableOK()
        {
            // The database may be left blank, but server and instance need non-whitespace text: a
            // server of "  " trims to length 0 and keeps OK disabled.
            ok_Button.Enabled = _dataSourcePvItems.Count > 0 && server_TextBox.Text.Trim().Length > 0 && instance_TextBox.Text.Trim().Length > 0;
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            EnableOK();
        }

        private void ok_Button_Click(object sender, EventArgs e)
        {
            // If a connection fails part way through, those already processed keep their new
            // values, and the dialog stays open because DialogResult is not set.
            try
            {
                foreach (ProjectViewItem pvItem in _dataSourcePvItems)
                {
                    ISchematicConnectionEdit connectionEdit = (ISchematicConnectionEdit)((ISchematicDataSource)pvItem.SchematicObject).SchematicConnection;
                    IPropertySet propertySet = connectionEdit.ConnectionProperties;
                    propertySet.SetProperty("SERVER", server_TextBox.Text.Trim());
                    propertySet.SetProperty("INSTANCE", instance_TextBox.Text.Trim());
                    propertySet.SetProperty("DATABASE", database_TextBox.Text.Trim()); // an empty value removes the property
                    connectionEdit.ConnectionProperties = propertySet;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            ISchematicDataset schematicDataset = GetSchematicDataset(_serverPvItem.TreeNode);
            // Flags the dataset found at the root of the tree as changed; nothing is flagged when
            // the Server item has no tree node.
            if (schematicDataset != null) schematicDataset.HasChanged = true;

            MoveDataSourceNodes();
            // Read after the move, so it gives the node in its new place; the same TreeNode object
            // is reattached rather than recreated.
            FirstDataSourceNode = _dataSourcePvItems[0].TreeNode;
            DialogResult = DialogResult.OK;
        }

        // puts the data source nodes under the Server node of their new properties
        private void MoveDataSourceNodes()
        {
            TreeNode serverNode = _serverPvItem.TreeNode;
            // Without a tree node, or a parent group to search, there is nowhere to move the
            // nodes, so the tree is left as it is.
            if (serverNode == null || serverNode.Parent == null) return;

            ISchematicDataSource dataSource = (ISchematicDataSource)_dataSourcePvItems[0].SchematicObject;
            // The token comes from the first data source's updated connection; every data source
            // got the same values, so it stands for all of them.
            string serverPropertiesToken = _schematicUtils.GetServerPropertiesToken(dataSource.SchematicConnection);
            TreeNode targetNode = serverNode;
            // An unchanged token means the nodes already sit under the right Server node, so only
            // the target item is refreshed below.
            if (serverPropertiesToken != serverNode.Name)
            {
                TreeNode dataSourcesNode = serverNode.Parent;
                // An empty token picks the data sources group itself; otherwise the group's
                // children are searched for the Server node named after the token.
                targetNode = (serverPropertiesToken.Length == 0) ? dataSourcesNode : _schematicUtils.FindTreeNode(dataSourcesNode.Nodes, serverPropertiesToken);
                if (targetNode == null || targetNode == serverNode)
                {
                    // no other Server node has these properties: rename this one and its list group
                    serverNode.Name = serverPropertiesToken;
                    serverNode.Text = serverPropertiesToken;
                    // The Server item's SchematicObject holds its list view group when it has one;
                    // both the group and the tree node take the token as name and header.
                    ListViewGroup group = _serverPvItem.SchematicObject as ListViewGroup;
                    if (group != null)
                    {
                        group.Name = serverPropertiesToken;
                        group.Header = serverPropertiesToken;
                    }
                    targetNode = serverNode;
                }
                else
                {
                    foreach (ProjectViewItem pvItem in _dataSourcePvItems)
                    {
                        TreeNode node = pvItem.TreeNode;
                        ListView listView = (pvItem.ListViewItem != null) ? pvItem.ListViewItem.ListView : null;
                        // The node and its list view are captured before removal so the same node
                        // can be reattached under the target and re-added to the same list view.
                        pvItem.RemoveTreeNode(); // removes the Server node when it becomes empty
                        pvItem.RemoveListViewItem();
                        targetNode.Nodes.Add(node);
                        pvItem.TreeNode = node;
                        if (listView != null) pvItem.AddListViewItemFromTreeNode(listView);
                    }
                }
            }

            // Refreshes the item of the node that now holds the data sources, whether it was
            // renamed, matched, or left unchanged.
            ProjectViewItem targetPvItem = targetNode.Tag as ProjectViewItem;
            if (targetPvItem != null) targetPvItem.Update();
        }

        // the SchematicDataset of the project view's root node
        private static ISchematicDataset GetSchematicDataset(TreeNode node)
        {
            // The walk climbs to the root node, whose item holds the dataset; a null start or an
            // untagged root gives null.
            if (node == null) return null;
            while (node.Parent != null) node = node.Parent;
            ProjectViewItem pvItem = node.Tag as ProjectViewItem;
            return (pvItem != null) ? pvItem.SchematicObject as ISchematicDataset : null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // References are cleared only when disposing with a components container present.
                _serverPvItem = null;
                _dataSourcePvItems = null;
                _schematicUtils = null;
                _resUtils = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
