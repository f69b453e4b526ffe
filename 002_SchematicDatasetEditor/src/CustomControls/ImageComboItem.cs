/*
 * Holds the text, image reference, tag and schematic item classification for one entry of the
 * image combo box. Every constructor first calls InitializeClass to reset the item to no image,
 * empty text and NotSet type, and then applies its own arguments on top. Setting ProjectViewItem
 * copies that item's type and subtype and takes an image key or index from its tree node or list
 * view item, so the combo entry can show the same icon. ToString returns Text, which the combo box
 * uses when drawing.
 */
using System;

namespace SchematicDatasetEditor.CustomControls
{
    public class ImageComboItem
    {
        /// <summary>
        /// Stays -1 until ImageComboBox.Add renumbers the list; the internal setter keeps code
        /// outside this assembly from writing it.
        /// </summary>
        int _index = -1;

        public ImageComboItem()
        {
            InitializeClass();
        }

        public ImageComboItem(string Text)
        {
            InitializeClass();
            // The parameter has the same name as the property, so this. is needed to reach the
            // property.
            this.Text = Text;
        }

        public ImageComboItem(string Text, int ImageIndex)
        {
            InitializeClass();
            this.ImageIndex = ImageIndex;
            this.Text = Text;
        }


        public ImageComboItem(string Text, string ImageKey)
        {
            InitializeClass();
            this.ImageKey = ImageKey;
            this.Text = Text;
        }

        public ImageComboItem(string Text, object Tag)
        {
            InitializeClass();
            this.Tag = Tag;
            this.Text = Text;
        }

        public ImageComboItem(string Text, int ImageIndex, object Tag)
        {
            InitializeClass();
            this.ImageIndex=ImageIndex;
            this.Tag = Tag;
            this.Text = Text;
        }

        public ImageComboItem(string Text, string ImageKey, object Tag)
        {
            InitializeClass();
            this.ImageKey = ImageKey;
            this.Tag = Tag;
            this.Text = Text;
        }

        public ImageComboItem(string Text, ProjectViewItem ProjectViewItem, object Tag)
        {
            InitializeClass();
            // Goes through the property setter, which also fills ItemType, ItemSubType and the
            // image fields from the given item.
            this.ProjectViewItem = ProjectViewItem;
            this.Tag = Tag;
            this.Text = Text;
        }

        /// <summary>
        /// -1 means no index. ImageComboBox reads this only when ImageKey is null or empty.
        /// </summary>
        public int ImageIndex { get; set; }

        public string ImageKey { get; set; }

        public int Index
        {
            get { return _index; }
            internal set { _index = value; }
        }

        public object Tag { get; set; }

        public string Text { get; set; }

        public ItemType ItemType { get; set; }

        public ItemSubType ItemSubType { get; set; }

        public override string ToString()
        {
            return Text;
        }

        public ProjectViewItem ProjectViewItem
        {
            get { return _projectViewItem; }
            set {
                _projectViewItem = value;

                // Clearing restores the image and classification defaults of InitializeClass and
                // leaves Text and Tag as they are.
                if (_projectViewItem == null)
                {
                    ImageIndex = -1;
                    ImageKey = null;
                    ItemSubType = ItemSubType.NoSubType;
                    ItemType = ItemType.NotSet;
                }
                else
                {
                    ItemType = _projectViewItem.ItemType;
                    ItemSubType = _projectViewItem.ItemSubType;

                    // Lookup order is the tree node key, then the list view item key, then the
                    // tree node index, then the list view item index. The first match wins and
                    // only that one field is written. If nothing matches, any image set earlier
                    // stays; if a key is found, ImageIndex keeps its old value but drawing prefers
                    // the key.
                    if ( _projectViewItem.TreeNode != null && _projectViewItem.TreeNode.ImageKey.Length > 0)
                    {
                        ImageKey = _projectViewItem.TreeNode.ImageKey;
                    }
                    else if (_projectViewItem.ListViewItem != null && _projectViewItem.ListViewItem.ImageKey.Length > 0)
                    {
                        ImageKey = _projectViewItem.ListViewItem.ImageKey;
                    }
                    else if (_projectViewItem.TreeNode != null && _projectViewItem.TreeNode.ImageIndex >= 0)
                    {
                        ImageIndex = _projectViewItem.TreeNode.ImageIndex;
                    }
                    else if (_projectViewItem.ListViewItem != null && _projectViewItem.ListViewItem.ImageIndex >= 0)
                    {
                        ImageIndex = _projectViewItem.ListViewItem.ImageIndex;
                    }
                }
            }
        }
        private ProjectViewItem _projectViewItem;

        private void InitializeClass()
        {
            ImageIndex = -1;
            ImageKey = null;
            Tag = null;
            // Text starts empty rather than null, so ToString on a default-constructed item
            // returns an empty string.
            Text = string.Empty;
            ItemSubType = ItemSubType.NoSubType;
            ItemType = ItemType.NotSet;
        }
    }
}
