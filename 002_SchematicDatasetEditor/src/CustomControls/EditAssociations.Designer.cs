namespace SchematicDatasetEditor.CustomControls
{
  partial class EditAssociations
  {
    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.ListView associations_ListView;
    private System.Windows.Forms.ColumnHeader AssociatedItems;
    internal System.Windows.Forms.ToolStrip associations_ToolStrip;
    private System.Windows.Forms.ToolStripButton checkedAtTop_ToolStripButton;
    private System.Windows.Forms.ToolStripSeparator associationsToolStripSeparator_SelectOps;
    internal System.Windows.Forms.ToolStripButton selectAll_ToolStripButton;
    internal System.Windows.Forms.ToolStripButton clearAll_ToolStripButton;
    private System.Windows.Forms.ToolStripSeparator associationsToolStripSeparator_ShowSelectedItem;
    internal System.Windows.Forms.ToolStripButton showSelectedItem_ToolStripButton;
    internal System.Windows.Forms.ImageList smallImageList;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditAssociations));
      this.associations_ListView = new System.Windows.Forms.ListView();
      this.AssociatedItems = new System.Windows.Forms.ColumnHeader(resources.GetString("associations_ListView.Columns"));
      this.smallImageList = new System.Windows.Forms.ImageList(this.components);
      this.associations_ToolStrip = new System.Windows.Forms.ToolStrip();
      this.checkedAtTop_ToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.associationsToolStripSeparator_SelectOps = new System.Windows.Forms.ToolStripSeparator();
      this.selectAll_ToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.clearAll_ToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.associationsToolStripSeparator_ShowSelectedItem = new System.Windows.Forms.ToolStripSeparator();
      this.showSelectedItem_ToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.associations_ToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // associations_ListView
      // 
      this.associations_ListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.associations_ListView.CheckBoxes = true;
      this.associations_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.AssociatedItems});
      resources.ApplyResources(this.associations_ListView, "associations_ListView");
      this.associations_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.associations_ListView.MultiSelect = false;
      this.associations_ListView.Name = "associations_ListView";
      this.associations_ListView.SmallImageList = this.smallImageList;
      this.associations_ListView.UseCompatibleStateImageBehavior = false;
      this.associations_ListView.View = System.Windows.Forms.View.Details;
      // 
      // AssociatedItems
      // 
      resources.ApplyResources(this.AssociatedItems, "AssociatedItems");
      // 
      // smallImageList
      // 
      this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
      this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
      this.smallImageList.Images.SetKeyName(0, "CheckMark");
      this.smallImageList.Images.SetKeyName(1, "SchematicDiagramTemplate");
      this.smallImageList.Images.SetKeyName(2, "ElementClassDrawing");
      this.smallImageList.Images.SetKeyName(3, "ElementClassLink");
      this.smallImageList.Images.SetKeyName(4, "ElementClassNode");
      this.smallImageList.Images.SetKeyName(5, "ElementClassNodeOnLink");
      this.smallImageList.Images.SetKeyName(6, "ElementClassSubLink");
      this.smallImageList.Images.SetKeyName(7, "GeodatabaseFeatureClassAnnotation");
      this.smallImageList.Images.SetKeyName(8, "GeodatabaseFeatureClassDimension");
      this.smallImageList.Images.SetKeyName(9, "GeodatabaseFeatureClassEmpty");
      this.smallImageList.Images.SetKeyName(10, "GeodatabaseFeatureClassLine");
      this.smallImageList.Images.SetKeyName(11, "GeodatabaseFeatureClassMultipatch");
      this.smallImageList.Images.SetKeyName(12, "GeodatabaseFeatureClassMultipoint");
      this.smallImageList.Images.SetKeyName(13, "GeodatabaseFeatureClassPoint");
      this.smallImageList.Images.SetKeyName(14, "GeodatabaseFeatureClassPolygon");
      this.smallImageList.Images.SetKeyName(15, "GeodatabaseRaster");
      this.smallImageList.Images.SetKeyName(16, "GeodatabaseTable");
      this.smallImageList.Images.SetKeyName(17, "Question");
      // 
      // associations_ToolStrip
      // 
      this.associations_ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.associations_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.checkedAtTop_ToolStripButton,
        this.associationsToolStripSeparator_SelectOps,
        this.selectAll_ToolStripButton,
        this.clearAll_ToolStripButton,
        this.associationsToolStripSeparator_ShowSelectedItem,
        this.showSelectedItem_ToolStripButton});
      resources.ApplyResources(this.associations_ToolStrip, "associations_ToolStrip");
      this.associations_ToolStrip.Name = "associations_ToolStrip";
      // 
      // checkedAtTop_ToolStripButton
      // 
      resources.ApplyResources(this.checkedAtTop_ToolStripButton, "checkedAtTop_ToolStripButton");
      this.checkedAtTop_ToolStripButton.Checked = global::SchematicDatasetEditor.Properties.Settings.Default.AssociationsCheckedAtTop;
      this.checkedAtTop_ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.checkedAtTop_ToolStripButton.Name = "checkedAtTop_ToolStripButton";
      this.checkedAtTop_ToolStripButton.Click += new System.EventHandler(this.checkedAtTop_ToolStripButton_Click);
      // 
      // associationsToolStripSeparator_SelectOps
      // 
      this.associationsToolStripSeparator_SelectOps.Name = "associationsToolStripSeparator_SelectOps";
      resources.ApplyResources(this.associationsToolStripSeparator_SelectOps, "associationsToolStripSeparator_SelectOps");
      // 
      // selectAll_ToolStripButton
      // 
      resources.ApplyResources(this.selectAll_ToolStripButton, "selectAll_ToolStripButton");
      this.selectAll_ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.selectAll_ToolStripButton.Name = "selectAll_ToolStripButton";
      this.selectAll_ToolStripButton.Click += new System.EventHandler(this.selectAll_ToolStripButton_Click);
      // 
      // clearAll_ToolStripButton
      // 
      resources.ApplyResources(this.clearAll_ToolStripButton, "clearAll_ToolStripButton");
      this.clearAll_ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.clearAll_ToolStripButton.Name = "clearAll_ToolStripButton";
      this.clearAll_ToolStripButton.Click += new System.EventHandler(this.clearAll_ToolStripButton_Click);
      // 
      // associationsToolStripSeparator_ShowSelectedItem
      // 
      this.associationsToolStripSeparator_ShowSelectedItem.Name = "associationsToolStripSeparator_ShowSelectedItem";
      resources.ApplyResources(this.associationsToolStripSeparator_ShowSelectedItem, "associationsToolStripSeparator_ShowSelectedItem");
      // 
      // showSelectedItem_ToolStripButton
      // 
      resources.ApplyResources(this.showSelectedItem_ToolStripButton, "showSelectedItem_ToolStripButton");
      this.showSelectedItem_ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.showSelectedItem_ToolStripButton.Name = "showSelectedItem_ToolStripButton";
      this.showSelectedItem_ToolStripButton.Click += new System.EventHandler(this.showSelectedItem_ToolStripButton_Click);
      // 
      // EditAssociations
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.associations_ListView);
      this.Controls.Add(this.associations_ToolStrip);
      this.DoubleBuffered = true;
      this.MinimumSize = new System.Drawing.Size(200, 100);
      this.Name = "EditAssociations";
      this.associations_ToolStrip.ResumeLayout(false);
      this.associations_ToolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
