using System;
using System.Collections;
using System.Windows.Forms;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.CustomControls;
using SchematicDatasetEditor.Properties;

namespace SchematicDatasetEditor
{
    public sealed class ProjectViewSorter
    {
        /// <summary>
        ///     A helper method that sorts a TreeView.
        /// </summary>
        /// <param name="treeView">A System.Windows.Forms.TreeView to be sorted.</param>
        public void Sort(TreeView treeView)
        {
            if (treeView == null)
            {
                return;
            }
            
            treeView.Cursor = Cursors.WaitCursor;
            treeView.BeginUpdate();

            TreeNode treeNode = null;

            if (treeView.SelectedNode != null)
            {
                treeNode = treeView.SelectedNode;
            }

            treeView.Sorted = false;
            treeView.TreeViewNodeSorter = new TreeViewNodeSorter();

            if (treeNode != null)
            {
                treeView.SelectedNode = treeNode;
                treeNode.EnsureVisible();
            }

            treeView.EndUpdate();
            treeView.Cursor = Cursors.Default;
        }

        /// <summary>
        ///     A helper method that sorts a ListView.
        /// </summary>
        /// <param name="listView">A System.Windows.Forms.ListView to be sorted.</param>
        public void Sort(ListView listView)
        {
            Sort(listView, ColumnHeaderAutoResizeStyle.HeaderSize, false);
        }

        /// <summary>
        ///     A helper method that sorts a ListView with a custom ColumnHeaderAutoResizeStyle.
        /// </summary>
        /// <param name="listView">A System.Windows.Forms.ListView to be sorted.</param>
        /// <param name="columnHeaderAutoResizeStyle">The ColumnHeaderAutoResizeStyle to use when sorting.</param>
        public void Sort(ListView listView, ColumnHeaderAutoResizeStyle columnHeaderAutoResizeStyle)
        {
            Sort(listView, columnHeaderAutoResizeStyle, false);
        }

        /// <summary>
        ///     A helper method that sorts a ListView with special treatment for checked items.
        /// </summary>
        /// <param name="listView">A System.Windows.Forms.ListView to be sorted.</param>
        /// <param name="checkedAtTop">Should checked items be sorted toward the top of the list view.</param>
        public void Sort(ListView listView, bool checkedAtTop)
        {
            Sort(listView, ColumnHeaderAutoResizeStyle.HeaderSize, checkedAtTop);
        }

        /// <summary>
        ///     A helper method that sorts a ListView with a custom ColumnHeaderAutoResizeStyle and special treatment for
        ///     checked items.
        /// </summary>
        /// <param name="listView">A System.Windows.Forms.ListView to be sorted.</param>
        /// <param name="columnHeaderAutoResizeStyle">The ColumnHeaderAutoResizeStyle to use when sorting.</param>
        /// <param name="checkedAtTop">Should checked items be sorted toward the top of the list view.</param>
        public void Sort(ListView listView, ColumnHeaderAutoResizeStyle columnHeaderAutoResizeStyle, bool checkedAtTop)
        {
            if (listView == null)
            {
                return;
            }

            listView.Cursor = Cursors.WaitCursor;
            listView.BeginUpdate();

            ListViewItem listViewItem = null;

            if (listView.SelectedItems != null && listView.SelectedItems.Count > 0)
            {
                listViewItem = listView.SelectedItems[0];
            }

            ListViewItemSorter listViewItemSorter = new ListViewItemSorter();
            listViewItemSorter.CheckedAtTop = checkedAtTop;
            listView.Sorting = SortOrder.None;
            listView.ListViewItemSorter = listViewItemSorter;
            listView.AutoResizeColumns(columnHeaderAutoResizeStyle);

            if (listViewItem != null)
            {
                listViewItem.Selected = true;
                listViewItem.EnsureVisible();
            }

            listView.EndUpdate();
            FitSmallIconColumns(listView);
            listView.Cursor = Cursors.Default;
        }

        /// <summary>
        ///     Under Mono, a ListView in SmallIcon view places its items in columns as wide as its narrowest column,
        ///     which stays -2 (header size) while the headers are hidden: gives the columns the items' width.
        /// </summary>
        /// <param name="listView">A System.Windows.Forms.ListView whose columns were just resized.</param>
        public static void FitSmallIconColumns(ListView listView)
        {
            if (listView.View == View.SmallIcon && Type.GetType("Mono.Runtime") != null && listView.Items.Count > 0)
                foreach (ColumnHeader column in listView.Columns)
                    column.Width = listView.Items[0].Bounds.Width;
        }

        /// <summary>
        ///     A helper method that sorts an ImageComboBoxItem.
        /// </summary>
        /// <param name="imageComboBox">A SchematicDatasetEditor.CustomControls.ImageComboBox to be sorted.</param>
        public void Sort(ImageComboBox imageComboBox)
        {
            if (imageComboBox == null || imageComboBox.Items.Count < 2)
            {
                return;
            }

            object selectedItem = null;

            if (imageComboBox.SelectedItem != null)
            {
                selectedItem = imageComboBox.SelectedItem;
            }

            ArrayList arrayList = new ArrayList();

            foreach (object item in imageComboBox.Items)
            {
                arrayList.Add(item);
            }

            arrayList.Sort(new ImageComboBoxItemSorter());
            imageComboBox.Items.Clear();
            imageComboBox.Sorted = false;

            foreach (object item in arrayList)
            {
                ImageComboItem imageComboItem = item as ImageComboItem;

                if (imageComboItem != null)
                {
                    imageComboBox.Add(imageComboItem);
                }
                else
                {
                    imageComboBox.Items.Add(item);
                }
            }

            if (selectedItem != null)
            {
                imageComboBox.SelectedItem = selectedItem;
            }
        }
    }

    public class TreeViewNodeSorter : IComparer
    {
        #region IComparer Members

        /// <summary>
        ///     The IComparer.Compare method used to control the sort order for TreeView nodes.
        ///     ProjectViewItem types are compared to see if comparison by type is enabled. If comparison by ItemType is
        ///     disabled or both items have the same ItemType, then the comparison falls back to simple string comparison.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Zero(0) if both names are equal, -1 if node x is less than node y, and 1 otherwise</returns>
        public int Compare(object x, object y)
        {
            TreeNode treeNodeX = x as TreeNode;
            TreeNode treeNodeY = y as TreeNode;

            if (treeNodeX == null || treeNodeY == null)
            {
                return x.ToString().CompareTo(y.ToString());
            }

            ProjectViewItem pviX = treeNodeX.Tag as ProjectViewItem;
            ProjectViewItem pviY = treeNodeY.Tag as ProjectViewItem;
            SortAnalyzer sortAnalyzer = new SortAnalyzer();

            int xSortValue = sortAnalyzer.SortValue(pviX);
            int ySortValue = sortAnalyzer.SortValue(pviY);

            if (xSortValue == ySortValue)
            {
                return treeNodeX.Text.CompareTo(treeNodeY.Text);
            }

            return xSortValue - ySortValue;
        }

        #endregion
    }

    public sealed class ListViewItemSorter : IComparer
    {
        ///<summary>
        ///    Private backing field for the CheckedAtTop Property.
        ///</summary>
        private bool _checkedAtTop;

        ///<summary>
        ///    Indicates whether checked items should be sorted toward the top of the list view.
        ///</summary>
        public bool CheckedAtTop
        {
            get
            {
                return _checkedAtTop;
            }
            set
            {
                _checkedAtTop = value;
            }
        }

        #region IComparer Members

        /// <summary>
        ///     The IComparer.Compare method is used to control sorting for ListView items.
        ///     ProjectViewItem types are compared to see if comparison by type is enabled. If comparison by ItemType is
        ///     disabled or both items have the same ItemType, then the comparison falls back to simple string comparison.
        /// </summary>
        /// <remarks>The sort strategy is applicable only to the SchematicDatasetEditor application.</remarks>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Zero(0) if both names are equal, -1 if node x is less than node y, and 1 otherwise</returns>
        public int Compare(object x, object y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            ListViewItem listViewItemX = x as ListViewItem;
            ListViewItem listViewItemY = y as ListViewItem;

            if (listViewItemX == null || listViewItemY == null)
            {
                return x.ToString().CompareTo(y.ToString());
            }

            ProjectViewItem pviX = listViewItemX.Tag as ProjectViewItem;
            ProjectViewItem pviY = listViewItemY.Tag as ProjectViewItem;
            SortAnalyzer sortAnalyzer = new SortAnalyzer();

            int xSortValue = sortAnalyzer.SortValue(pviX, _checkedAtTop);
            int ySortValue = sortAnalyzer.SortValue(pviY, _checkedAtTop);

            if (xSortValue == ySortValue)
            {
                return listViewItemX.Text.CompareTo(listViewItemY.Text);
            }

            return xSortValue - ySortValue;
        }

        #endregion
    }

    public sealed class ImageComboBoxItemSorter : IComparer
    {
        #region IComparer Members

        /// <summary>
        ///     The IComparer.Compare method is used to control sorting for ImageComboBoxItem items.
        ///     ProjectViewItem types are compared to see if comparison by type is enabled. If comparison by ItemType is
        ///     disabled or both items have the same ItemType, then the comparison falls back to simple string comparison.
        /// </summary>
        /// <remarks>The sort strategy is applicable only to the SchematicDatasetEditor application.</remarks>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Zero(0) if both names are equal, -1 if node x is less than node y, and 1 otherwise</returns>
        public int Compare(object x, object y)
        {
            ImageComboItem imageComboItemX = x as ImageComboItem;
            ImageComboItem imageComboItemY = y as ImageComboItem;

            if (imageComboItemX == null || imageComboItemY == null)
            {
                return x.ToString().CompareTo(y.ToString());
            }

            SortAnalyzer sortAnalyzer = new SortAnalyzer();
            int xSortValue = sortAnalyzer.SortValue(imageComboItemX.ProjectViewItem);
            int ySortValue = sortAnalyzer.SortValue(imageComboItemY.ProjectViewItem);

            if (xSortValue == ySortValue)
            {
                return imageComboItemX.Text.CompareTo(imageComboItemY.Text);
            }

            return xSortValue - ySortValue;
        }

        #endregion
    }

    /// <summary>
    ///     A helper class to aid with sorting operations.
    /// </summary>
    internal sealed class SortAnalyzer
    {
        #region Public Methods

        /// <summary>
        ///     Calculates a sort value for the associated ProjectViewItem.
        /// </summary>
        /// <param name="pvItem">The ProjectViewItem to analyze.</param>
        /// <returns>
        ///     An integer value to be used while sorting ProjectViewItems.
        /// </returns>
        public int SortValue(ProjectViewItem pvItem)
        {
            return SortValue(pvItem, false);
        }

        /// <summary>
        ///     Calculates a sort value for the associated ProjectViewItem factoring in whether or not ProjectViewItems
        ///     that are checked (only relevant for ElementClass or DiagramClass types) should be sorted towards the top.
        /// </summary>
        /// <param name="pvItem">The ProjectViewItem to analyze.</param>
        /// <param name="checkedAtTop">Should checked items be sorted toward the top of the list view.</param>
        /// <returns>
        ///     an integer value to be used while sorting ProjectViewItems.
        /// </returns>
        public int SortValue(ProjectViewItem pvItem, bool checkedAtTop)
        {
            if (pvItem == null)
            {
                return 0;
            }
            
            bool isChecked = checkedAtTop && pvItem.Checked;
            ItemType itemType = pvItem.ItemType;

            switch (itemType)
            {
                    #region SchematicDataset

                case ItemType.SchematicDataset:
                {
                    return 100;
                }

                    #endregion

                    #region DataSource

                case ItemType.DataSource:
                {
                    return 200;
                }

                    #endregion

                    #region Server

                case ItemType.Server:
                {
                    return 400;
                }

                    #endregion

                    #region Attribute

                case ItemType.Attribute:
                    {
                        if (Settings.Default.SortAttributesByType == CheckState.Checked)
                        {
                            switch (pvItem.ItemSubType)
                            {
                                case ItemSubType.AttributeConstant:
                                {
                                    return 500;
                                }
                                case ItemSubType.AttributeDynamic:
                                {
                                    return 505;
                                }
                                case ItemSubType.AttributeFunction:
                                {
                                    return 510;
                                }
                                case ItemSubType.AttributeField:
                                {
                                    return 515;
                                }
                                case ItemSubType.AttributeFormatted:
                                {
                                    return 520;
                                }
                                case ItemSubType.AttributeGeometry:
                                {
                                    return 525;
                                }
                                case ItemSubType.AttributeProperty:
                                {
                                    return 530;
                                }
                                case ItemSubType.AttributeQuery:
                                {
                                    return 535;
                                }
                                case ItemSubType.AttributeScript:
                                {
                                    return 540;
                                }
                                case ItemSubType.AttributeStatic:
                                {
                                    return 545;
                                }
                                default:
                                {
                                    return 500;
                                }
                            }
                        }

                        return 500;
                    }

                    #endregion

                    #region DiagramClass

                case ItemType.DiagramClass:
                {
                    return isChecked ? 600 : 610;
                }

                    #endregion

                    #region ElementClass

                case ItemType.ElementClass:
                {
                    if (Settings.Default.SortElementClassesByType == CheckState.Checked)
                    {
                        switch (pvItem.ItemSubType)
                        {
                            case ItemSubType.ElementClassDrawing:
                                if (checkedAtTop)
                                {
                                    if (isChecked)
                                    {
                                        return 700;
                                    }

                                    return 750;
                                }
                                else
                                {
                                    return 750;
                                }
                                case ItemSubType.ElementClassNode:

                                    if (checkedAtTop)
                                    {
                                        if (isChecked)
                                        {
                                            return 710;
                                        }

                                        return 760;
                                    }
                                    else
                                    {
                                        return 760;
                                    }
                                case ItemSubType.ElementClassNodeOnLink:

                                    if (checkedAtTop)
                                    {
                                        if (isChecked)
                                        {
                                            return 720;
                                        }

                                        return 770;
                                    }
                                    else
                                    {
                                        return 770;
                                    }
                                case ItemSubType.ElementClassLink:
                                    if (checkedAtTop)
                                    {
                                        if (isChecked)
                                        {
                                            return 730;
                                        }

                                        return 780;
                                    }
                                    else
                                    {
                                        return 780;
                                    }
                                case ItemSubType.ElementClassSubLink:

                                    if (checkedAtTop)
                                    {
                                        if (isChecked)
                                        {
                                            return 740;
                                        }

                                        return 790;
                                    }
                                    else
                                    {
                                        return 790;
                                    }
                                default:

                                    if (checkedAtTop)
                                    {
                                        if (isChecked)
                                        {
                                            return 700;
                                        }

                                        return 750;
                                    }
                                    else
                                    {
                                        return 750;
                                    }
                        }
                    }
                    else
                    {
                        if (checkedAtTop)
                        {
                            if (isChecked)
                            {
                                return 700;
                            }

                            return 750;
                        }
                        else
                        {
                            return 750;
                        }
                    }
                }

                    #endregion

                    #region Folder

                case ItemType.Folder:
                {
                    switch (pvItem.ItemSubType)
                    {
                        case ItemSubType.FolderDataSources:
                        {
                            return 800;
                        }
                        case ItemSubType.FolderExternalReferences:
                        {
                            return 810;
                        }
                        case ItemSubType.FolderUnassociatedElementClasses:
                        {
                            return 820;
                        }
                        default:
                        {
                            return 800;
                        }
                    }
                }

                    #endregion

                    #region ExternalReference

                case ItemType.ExternalReference:
                {
                    return 900;
                }

                    #endregion

                    #region Default

                default:
                {
                    return 0;
                }

                    #endregion
            }
        }

        #endregion
    }
}
