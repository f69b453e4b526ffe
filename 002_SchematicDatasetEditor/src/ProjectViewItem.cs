/*
 * Wraps one schematic object (dataset, data source, diagram class, element class, attribute or
 * field), or a bare type marker, and binds it to a TreeNode in the Items pane and/or a
 * ListViewItem in the Contents pane by storing itself in their Tag. Type and subtype are derived
 * lazily from the interfaces the wrapped object implements and are then cached. They drive the
 * image key, the status description, the list-view group choice and the detail sub-items. Update
 * walks the tree recursively, refreshing connection state and association counts and colouring
 * invalid entries red. DeleteObject deletes the schematic object, then removes this entry plus any
 * related or descendant nodes it found by name before the delete. List-view groups come from
 * InitializeListView, which marks the ListView's Tag so that later group lookups don't rebuild the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;

namespace SchematicDatasetEditor
{
	/// <summary>
	/// A wrapper class that holds object information helpful to the Project View
	/// </summary>
	public class ProjectViewItem
	{
		/// <summary>
		/// Holds the results of a type/subtype determination
		/// </summary>
		private ItemType _initialItemType;
		/// <summary>
		/// _itemType and _itemSubType are the working cache read by the property getters. The
		/// _initial pair keeps the constructor's values, so a cache reset to NotSet or NoSubType
		/// falls back to them before any interface test is tried.
		/// </summary>
		private ItemType _itemType;
		private ItemSubType _initialItemSubType;
		private ItemSubType _itemSubType;

		/// <summary>
		/// Holds the schematic object wrapped by this item
		/// </summary>
		private object _schematicObject;

		/// <summary>
		/// Holds the tree node (Items pane) and list item (Contents pane) of this item
		/// </summary>
		private TreeNode _node;
		private ListViewItem _item;

		/// <summary>
		/// Our SchematicUtilities object
		/// </summary>
		private SchematicUtilities _schematicUtils;

		/// <summary>
		/// Our ArcObjects ResourceUtilities object
		/// </summary>
		private ResourceUtilities _resUtils;

		/// <summary>
		/// Number format without decimals
		/// </summary>
		private NumberFormatInfo _numberFormatNoDecimals;

		/// <summary>
		/// Key identifier
		/// </summary>
		private const string _initializedListView = "ProjectViewItem_InitializedListView";

		/// <summary>
		/// The options for the type string
		/// </summary>
		private enum TypeStringOption : int
		{
			/// <summary>
			/// Selects what TypeString returns. GetDefaultTypeString gives the full
			/// subtype-plus-noun text. GetConnectionState gives only the connection-state word.
			/// GetSubTypeOnly gives only the subtype word for attributes and element classes.
			/// </summary>
			GetDefaultTypeString = 0,
			GetConnectionState = 1,
			GetSubTypeOnly = 2
		}

		#region "Constructors"

		/// <summary>
		/// With ItemType.NotSet, the type and subtype are worked out from the object's interfaces
		/// the first time they are read.
		/// </summary>
		public ProjectViewItem(TreeNode node, object schematicObject)
		{
			InitializeClass(schematicObject, ItemType.NotSet, ItemSubType.NoSubType, node, null);
		}

		/// <summary>
		/// An explicit type with no schematic object, so the item has nothing to derive its type
		/// from. Its image comes from the type, and from the subtype where ImageKey uses one.
		/// </summary>
		public ProjectViewItem(TreeNode node, ItemType itemType)
		{
			InitializeClass(null, itemType, ItemSubType.NoSubType, node, null);
		}

		public ProjectViewItem(TreeNode node, ItemType itemType, object schematicObject)
		{
			InitializeClass(schematicObject, itemType, ItemSubType.NoSubType, node, null);
		}

		public ProjectViewItem(TreeNode node, ItemType itemType, ItemSubType itemSubType)
		{
			InitializeClass(null, itemType, itemSubType, node, null);
		}

		public ProjectViewItem(ListViewItem item, object schematicObject)
		{
			InitializeClass(schematicObject, ItemType.NotSet, ItemSubType.NoSubType, null, item);
		}

		public ProjectViewItem(ListViewItem item, ItemType itemType)
		{
			InitializeClass(null, itemType, ItemSubType.NoSubType, null, item);
		}

		/// <summary>
		/// The group itself is stored as the schematic object, and no node or item is attached. The
		/// group's Tag is not set, so nothing in the list view refers back to this wrapper.
		/// </summary>
		public ProjectViewItem(ListViewGroup group, ItemType itemType)
		{
			InitializeClass(group, itemType, ItemSubType.NoSubType, null, null);
		}

		public ProjectViewItem(ListViewGroup group, ItemType itemType, ItemSubType itemSubType)
		{
			InitializeClass(group, itemType, itemSubType, null, null);
		}

		/// <summary>
		/// The order of steps matters. The resource helper, number format and type fields must be
		/// set before SetThisNode or SetThisItem, because those compute an image key through
		/// ItemType, ItemSubType and IsUnusedDataSource.
		/// </summary>
		private void InitializeClass(object schematicObject, ItemType itemType, ItemSubType itemSubType, TreeNode node, ListViewItem item)
		{
			_resUtils = new ResourceUtilities(Properties.Resources.ResourceManager);
			// The current culture's NumberFormatInfo is cloned so that setting NumberDecimalDigits
			// to 0 doesn't change the culture. With the "N" format, a count of 1234 then prints
			// with group separators and no decimal part.
			_numberFormatNoDecimals = CultureInfo.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;
			_numberFormatNoDecimals.NumberDecimalDigits = 0;

			_initialItemType = itemType;
			_itemType = itemType;
			_initialItemSubType = itemSubType;
			_itemSubType = itemSubType;
			_schematicObject = schematicObject;

			// This must be false before the image is chosen: for data sources, ImageKey picks a
			// DataSource_Unused_* key when the flag is set.
			this.IsUnusedDataSource = false;
			if (node != null)
			{
				this.SetThisNode(node);
			}
			if (item != null)
			{
				this.SetThisItem(item);
			}
		}

		/// <summary>
		/// Destructor used to dereference all the ArcObjects accessed by this class
		/// </summary>
		~ProjectViewItem()
		{
			// The finalizer only assigns null to the fields; it makes no explicit release call on
			// the wrapped objects.
			_node = null;
			_item = null;
			_schematicObject = null;

			_schematicUtils = null;
			_resUtils = null;
			_numberFormatNoDecimals = null;
		}

		#endregion

		#region "Class properties"

		/// <summary>
		/// The type of the ProjectViewItem
		/// </summary>
		public ItemType ItemType
		{
			// The getter tries three sources in order: the cached value, then the constructor's
			// value, then interface tests on the wrapped object. The tests run in a fixed order,
			// so an object implementing several of these interfaces gets the first match. A bare
			// IField counts as an Attribute. If nothing matches, the result stays NotSet and the
			// tests run again on every read.
			get
			{
				if (_itemType != ItemType.NotSet)
				{
					return _itemType;
				}
				else if (_initialItemType != ItemType.NotSet)
				{
					_itemType = _initialItemType;
					return _itemType;
				}

				if (_schematicObject is ISchematicDataset)
				{
					_itemType = ItemType.SchematicDataset;
				}
				else if (_schematicObject is ISchematicDataSource)
				{
					_itemType = ItemType.DataSource;
				}
				else if (_schematicObject is ISchematicDiagramClass)
				{
					_itemType = ItemType.DiagramClass;
				}
				else if (_schematicObject is ISchematicElementClass)
				{
					_itemType = ItemType.ElementClass;
				}
				else if ((_schematicObject is ISchematicAttribute) || (_schematicObject is IField))
				{
					_itemType = ItemType.Attribute;
				}
				return _itemType;
			}
			// Setting NotSet does not clear the type for good; the next read falls back to the
			// constructor's type or re-derives it.
			set
			{
				_itemType = value;
			}
		}

		/// <summary>
		/// The subtype of the ProjectViewItem
		/// </summary>
		public ItemSubType ItemSubType
		{
			// Like ItemType, this first uses the cache, then the constructor value, and only then
			// derives a subtype. Only Attribute and ElementClass items get a derived subtype.
			// Every other type, and any unmatched object, stays NoSubType and is re-evaluated on
			// each read.
			get
			{
				if (_itemSubType != ItemSubType.NoSubType)
				{
					return _itemSubType;
				}
				else if (_initialItemSubType != ItemSubType.NoSubType)
				{
					_itemSubType = _initialItemSubType;
					return _itemSubType;
				}

				switch (this.ItemType)
				{
					case ItemType.Attribute:
						// AssociatedField is tested first, and a bare IField is treated as an
						// associated field. An object implementing several attribute interfaces
						// therefore gets the earliest subtype in this chain.
						if ((_schematicObject is ISchematicAttributeAssociatedField) || (_schematicObject is IField))
						{
							_itemSubType = ItemSubType.AttributeAssociatedField;
						}
						else if (_schematicObject is ISchematicAttributeConstant)
						{
							_itemSubType = ItemSubType.AttributeConstant;
						}
						else if (_schematicObject is ISchematicAttributeDynamic)
						{
							_itemSubType = ItemSubType.AttributeDynamic;
						}
						else if (_schematicObject is ISchematicAttributeField)
						{
							_itemSubType = ItemSubType.AttributeField;
						}
						else if (_schematicObject is ISchematicAttributeFormatted)
						{
							_itemSubType = ItemSubType.AttributeFormatted;
						}
						else if (_schematicObject is ISchematicAttributeFunction)
						{
							_itemSubType = ItemSubType.AttributeFunction;
						}
						else if (_schematicObject is ISchematicAttributeGeometry)
						{
							_itemSubType = ItemSubType.AttributeGeometry;
						}
						else if (_schematicObject is ISchematicAttributeProperty)
						{
							_itemSubType = ItemSubType.AttributeProperty;
						}
						else if (_schematicObject is ISchematicAttributeQuery)
						{
							_itemSubType = ItemSubType.AttributeQuery;
						}
						else if (_schematicObject is ISchematicAttributeScript)
						{
							_itemSubType = ItemSubType.AttributeScript;
						}
						else if (_schematicObject is ISchematicAttributeStatic)
						{
							_itemSubType = ItemSubType.AttributeStatic;
						}
						break;
					case ItemType.ElementClass:
						ISchematicElementClass schematicElementClass = _schematicObject as ISchematicElementClass;
						if (schematicElementClass != null)
						{
							// The subtype mirrors the element class's SchematicElementType. Any
							// element type not listed here leaves the subtype at NoSubType, which
							// makes ImageKey and TypeString use their fallbacks.
							switch (schematicElementClass.SchematicElementType)
							{
								case esriSchematicElementType.esriSchematicDrawingType:
									_itemSubType = ItemSubType.ElementClassDrawing;
									break;
								case esriSchematicElementType.esriSchematicLinkType:
									_itemSubType = ItemSubType.ElementClassLink;
									break;
								case esriSchematicElementType.esriSchematicNodeType:
									_itemSubType = ItemSubType.ElementClassNode;
									break;
								case esriSchematicElementType.esriSchematicNodeOnLinkType:
									_itemSubType = ItemSubType.ElementClassNodeOnLink;
									break;
								case esriSchematicElementType.esriSchematicSubLinkType:
									_itemSubType = ItemSubType.ElementClassSubLink;
									break;
							}
						}
						break;
				}
				return _itemSubType;
			}
			set
			{
				_itemSubType = value;
			}
		}

		/// <summary>
		/// The SchematicObject associated with this ProjectViewItem
		/// </summary>
		public object SchematicObject
		{
			get
			{
				return _schematicObject;
			}
			// The cached type and subtype are cleared so they are re-derived from the new object.
			// _initialItemType is not reset, so an item built with an explicit type keeps that
			// type. Re-running SetThisNode and SetThisItem refreshes the image keys and re-tags
			// the attached controls.
			internal set
			{
				_schematicObject = value;
				// Reset the cached type values to allow for updated values
				_itemType = ItemType.NotSet;
				_itemSubType = ItemSubType.NoSubType;
				this.IsUnusedDataSource = false;

				this.SetThisNode(_node);
				this.SetThisItem(_item);
			}
		}

		/// <summary>
		/// The TreeNode associated with this ProjectViewItem
		/// </summary>
		public TreeNode TreeNode
		{
			get
			{
				return _node;
			}
			// Assignment goes through SetThisNode so that the node's Tag points back here and its
			// image matches the type. Assigning null just detaches the node.
			set
			{
				this.SetThisNode(value);
			}
		}

		/// <summary>
		/// The ListViewItem associated with this ProjectViewItem
		/// </summary>
		public ListViewItem ListViewItem
		{
			get
			{
				return _item;
			}
			set
			{
				this.SetThisItem(value);
			}
		}

		/// <summary>
		/// The text associated with this ProjectViewItem
		/// </summary>
		public string Text
		{
			// The tree node's text wins when both a node and a list item are attached. With
			// neither, the result is an empty string.
			get
			{
				if (_node != null)
				{
					return _node.Text;
				}
				else if (_item != null)
				{
					return _item.Text;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Indicates whether the data source of the ProjectViewItem is unused
		/// </summary>
		public bool IsUnusedDataSource { get; set; }

		/// <summary>
		/// Determines whether the ProjectViewItem is Checked
		/// </summary>
		public bool Checked { get; set; }
		#endregion

		#region "Public methods"

		/// <summary>
		/// Deletes the SchematicObject assigned to the ProjectViewItem without any descendants
		/// </summary>
		public bool DeleteObject()
		{
			// The no-argument overload deletes with deleteDescendants false, so only this object's
			// own entries and related same-key entries are removed.
			return DeleteObject(false);
		}

		/// <summary>
		/// Deletes the SchematicObject assigned to the ProjectViewItem
		/// </summary>
		public bool DeleteObject(bool deleteDescendants)
		{
			// Each delete case calls the schematic Delete and then jumps with goto to the
			// ExternalReference case, which does all the tree and list cleanup. An
			// ExternalReference item therefore only loses its UI entries. Related and descendant
			// nodes are gathered before the delete, while _node and the schematic object are still
			// intact. Any other type throws, and the catch block turns every exception into a
			// warning box.
			bool retVal = false;
			TreeNodeCollection treeNodes = null;
			IList<TreeNode> relatedTreeNodes = null;
			IList<TreeNode> descendantTreeNodes = null;
			try
			{
				switch (this.ItemType)
				{
					#region Delete Attribute
					case ItemType.Attribute:
						// This is a hard cast. An object that was typed Attribute only because it
						// is an IField throws InvalidCastException here, which the catch block
						// reports; in that case nothing is deleted and the method returns false.
						ISchematicAttribute schematicAttribute = (ISchematicAttribute)_schematicObject;

						// First, determine if delete of Attribute will also result in delete of
						// Element Class Attribute for other Diagram Class Elements.
						// Essentially, temporarily store the associated tree nodes for later processing.
						//

						if (schematicAttribute.SchematicObjectClass is ISchematicElementClass)
						{

							// Using the ProjectViewItem node, get the treenodes that are related - may not be any.
							if (_node != null)
							{
								// Without a TreeView there is nothing to search, so treeNodes
								// stays null and no related attribute nodes are collected.
								if (_node.TreeView != null)
								{
									treeNodes = _node.TreeView.Nodes;
								}
							}

							// Search for nodes that relate to this node by name
							if (treeNodes != null)
							{
								// TreeNodeCollection.Find matches on the node Name (its key), not
								// its Text, and with true it searches all levels. Only nodes whose
								// Name equals this node's Text are found. A count of 1 means just
								// this node, so no related nodes are gathered.
								IList<TreeNode> foundTreeNodes = treeNodes.Find(_node.Text, true);

								// if the list > 1 then the current node is not the only instance
								// (object) of this name.
								//

								// So we need to find by type AND object and not just name...
								if (foundTreeNodes != null && foundTreeNodes.Count > 1)
								{
									// A found node counts as related when it wraps an attribute
									// whose owning class has the same name as this attribute's
									// class. The name comparison ignores case.
									relatedTreeNodes = new List<TreeNode>();

									foreach (TreeNode tn in foundTreeNodes)
									{
										if (tn != _node) // don't check the current node
										{
											ProjectViewItem pvi = tn.Tag as ProjectViewItem;
											if (pvi != null && pvi.ItemType == ItemType.Attribute)
											{
												ISchematicAttribute schematicAttributeLoop = pvi.SchematicObject as ISchematicAttribute;
												if (schematicAttributeLoop != null)
												{
													if (schematicAttribute.SchematicObjectClass.Name.Equals(schematicAttributeLoop.SchematicObjectClass.Name, StringComparison.OrdinalIgnoreCase))
													{
														// At this point we have a related attribute to the one we want to delete.
														relatedTreeNodes.Add(tn);
													}
												}
											}
										}
									}
								}
							}
						}
						// The goto makes attribute deletion share the common cleanup below.
						schematicAttribute.Delete();
						goto case ItemType.ExternalReference;
					#endregion

					#region Delete Data Source
					// Data sources have no related or descendant search. Only this item's own node
					// and list entry are removed afterwards.
					case ItemType.DataSource:
						((ISchematicDataSource)_schematicObject).Delete();
						goto case ItemType.ExternalReference;
					#endregion

					#region Delete Element Class / Diagram Class
					case ItemType.DiagramClass:
					case ItemType.ElementClass:

						// Common code for Diagram Class and Element Class only - this code collects
						// the related treenodes before the deletion so they can be removed afterwards.
						//

						if (_node != null)
						{
							if (_node.TreeView != null)
							{
								treeNodes = _node.TreeView.Nodes;
							}
						}

						if (treeNodes != null)
						{
							// specific to Element Class only at this time
							if (this.ItemType == ItemType.ElementClass)
							{
								// For element classes, every other node found under this node's
								// Text whose wrapper is an ElementClass is treated as related. No
								// check on the wrapped object is made, so same-key element class
								// nodes are removed with it.
								IList<TreeNode> foundTreeNodes = treeNodes.Find(_node.Text, true);

								if (foundTreeNodes != null && foundTreeNodes.Count > 1)
								{
									relatedTreeNodes = new List<TreeNode>();
									foreach (TreeNode tn in foundTreeNodes)
									{
										if (tn != _node) // don't check the current node
										{
											ProjectViewItem pvi = tn.Tag as ProjectViewItem;
											if (pvi != null && pvi.ItemType == ItemType.ElementClass)
											{
												relatedTreeNodes.Add(tn);
											}
										}
									}
								}
							}

							// Common code again - this identifies child nodes - descendants
							//

							// If descendants are to be deleted, we need to locate them now and
							// track them for later removal of treenodes after deletion...
							if (deleteDescendants)
							{
								// Descendant nodes are found by searching the whole tree for each
								// child class's Name as a node key. Every match is collected
								// without any type check, so any node sharing a child's key is
								// removed in the cleanup.
								ISchematicObjectClassContainer schematicObjectClassContainer = _schematicObject as ISchematicObjectClassContainer;
								if (schematicObjectClassContainer != null)
								{
									IEnumSchematicObjectClass enumChildSchematicObjectClass = schematicObjectClassContainer.SchematicObjectClasses;
									if (enumChildSchematicObjectClass != null)
									{
										if (enumChildSchematicObjectClass.Count > 0)
										{
											descendantTreeNodes = new List<TreeNode>();

											// Reset positions the enumerator before the first
											// class, so the Next loop visits all children. It ends
											// when Next returns null.
											enumChildSchematicObjectClass.Reset();
											ISchematicObjectClass soc = enumChildSchematicObjectClass.Next();
											while (soc != null)
											{
												// Exhaustive search of all treenodes - find(...,false) will only search sibling nodes
												// and not children of those nodes and etc.
												//

												IList<TreeNode> foundTreeNodes = treeNodes.Find(soc.Name, true);
												if (foundTreeNodes != null)
												{
													if (foundTreeNodes.Count > 0)
													{
														foreach (TreeNode tn in foundTreeNodes)
														{
															descendantTreeNodes.Add(tn);
														}
													}
												}

												soc = enumChildSchematicObjectClass.Next();
											}
										}
									}
								}
							}
						}

						// deleteDescendants is passed straight to the schematic Delete, so the
						// tree cleanup below matches what the delete removed.
						if (this.ItemType == ItemType.DiagramClass)
						{
							((ISchematicDiagramClass)_schematicObject).Delete(deleteDescendants);
						}
						else
						{
							((ISchematicElementClass)_schematicObject).Delete(deleteDescendants);
						}
						goto case ItemType.ExternalReference;
					#endregion

					#region Unknown Type - Invalid Delete
					default:
						// The exception is thrown inside the try, so it ends in the catch below.
						// The user sees a warning naming the unsupported type, and the method
						// returns false.
						throw new SystemException(_resUtils.ReplaceMacros(Properties.Resources.error_UnableToDeleteObjectType, this.ItemType.ToString()));
					#endregion

					#region Complete Deletion
					// retVal becomes true once the schematic delete has succeeded, before any UI
					// removal. A later exception during node removal still shows the warning but
					// leaves the result true.
					case ItemType.ExternalReference:
						// Dereference for garbage collection
						_schematicObject = null;
						retVal = true;

						// Delete the treenode and/or listviewitem
						this.RemoveTreeNode();
						this.RemoveListViewItem();

						// Delete the treenode and/or listviewitem for the related items (nodes) identified before the deletion
						if (relatedTreeNodes != null)
						{
							if (relatedTreeNodes.Count > 0)
							{
								foreach (TreeNode node in relatedTreeNodes)
								{
									// Each related or descendant node is removed through its own
									// wrapper, so its list item and group header are handled too.
									// Their schematic objects are not deleted here.
									ProjectViewItem pvi = node.Tag as ProjectViewItem;
									if (pvi != null)
									{
										pvi.RemoveTreeNode();
										pvi.RemoveListViewItem();
									}
								}
							}
						}

						// Delete the treenode and/or listviewitem for any children if we identified them...
						if (deleteDescendants)
						{
							if (descendantTreeNodes != null)
							{
								if (descendantTreeNodes.Count > 0)
								{
									foreach (TreeNode node in descendantTreeNodes)
									{
										ProjectViewItem pvi = node.Tag as ProjectViewItem;
										if (pvi != null)
										{
											pvi.RemoveTreeNode();
											pvi.RemoveListViewItem();
										}
									}
								}
							}
						}
						break;
					#endregion
				}
			}
			catch (Exception ex)
			{
				// The VerboseErrorMessages setting chooses between the full exception text with
				// stack trace and just its message. retVal keeps the value it had when the
				// exception was thrown.
				MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_DeletingObject_Message,
																							this.Text,
					SchematicDatasetEditor.Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message),
					Properties.Resources.error_DeletingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				relatedTreeNodes = null;
				descendantTreeNodes = null;
			}
			return retVal;
		}

		/// <summary>
		/// Removes the TreeNode assigned to the ProjectViewItem
		/// </summary>
		public void RemoveTreeNode()
		{
			if (_node == null)
			{
				return;
			}
			// The parent is captured first because TreeNode.Remove detaches the node, after which
			// its Parent is no longer available.
			TreeNode parentNode = _node.Parent;
			if (_node.TreeView != null)
			{
				// A removed node that is still the TreeView's SelectedNode is cleared from the
				// selection first.
				if (_node.TreeView.SelectedNode == _node)
				{
					_node.TreeView.SelectedNode = null;
				}
			}
			_node.Remove();
			_node = null;

			// Remove any empty parent nodes related to the node being deleted
			if (parentNode == null)
			{
				return;
			}
			else if (parentNode.Nodes.Count > 0)
			{
				return;
			}

			// The parent is removed only when all of these hold: it is now empty, it carries a
			// ProjectViewItem, and it is either a Server or a Folder of subtype
			// FolderUnassociatedElementClasses. Only one level is checked, so an emptied
			// grandparent stays.
			ProjectViewItem pvi = parentNode.Tag as ProjectViewItem;
			if(pvi == null)
			{
				return;
			}

			if ((pvi.ItemType != ItemType.Server) &&
				((pvi.ItemType != ItemType.Folder) || (pvi.ItemSubType != ItemSubType.FolderUnassociatedElementClasses)))
			{
				return;
			}

			if (parentNode.TreeView != null)
			{
				if (parentNode.TreeView.SelectedNode == parentNode)
				{
					parentNode.TreeView.SelectedNode = null;
				}
			}
			parentNode.Remove();
			parentNode = null;
		}

		/// <summary>
		/// Removes the ListViewItem assigned to the ProjectViewItem
		/// </summary>
		public void RemoveListViewItem()
		{
			if (_item == null)
			{
				return;
			}
			// The group is read before Remove, because afterwards the item no longer belongs to
			// it. The header is then recounted without this item.
			ListViewGroup li = _item.Group;
			if (_item.Selected)
			{
				_item.Selected = false;
			}
			_item.Remove();
			_item = null;

			UpdateGroupHeader(li);

			// only data source groups (per server) are removed when they become empty
			//
			if (this.ItemType != ItemType.DataSource)
			{
				return;
			}

			// Only per-server data source groups are dropped once empty. The general data sources
			// group, named item_DataSource_plural, stays even when empty, as does a group no
			// longer attached to a ListView.
			if (li == null || li.Items.Count > 0 || li.Name == Properties.Resources.item_DataSource_plural || li.ListView == null)
			{
				return;
			}

			li.ListView.Groups.Remove(li);
			li = null;
		}

		/// <summary>
		/// Gets the description of the ProjectViewItem
		/// </summary>
		/// <returns></returns>
		public string Description()
		{
			// because this text is that same on list and tree
			// checks for null
			//
			string newText = string.Empty;
			// The text is built step by step: status_MessageConstructor1 combines the name and
			// type string. Each later status_MessageConstructor3 call feeds the previous result
			// back in with a value and a word. Example: a server with three data sources below it
			// gets "3" (no decimals) and the plural data-source noun in lower case appended.
			string itemTypeText = string.Empty;

			if (_node != null)
			{
				newText = _node.Text;
			}
			else if (_item != null)
			{
				newText = _item.Text;
			}

			string constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor1, newText, TypeString(TypeStringOption.GetDefaultTypeString));
			int itemCount = 0;

			switch (this.ItemType)
			{
				case ItemType.DataSource:
					// A data source shows its connection state only once a subtype is set. The
					// getter never derives one for data sources, so this appears only after
					// UpdateFromConnectionState has run or the subtype was assigned.
					if (this.ItemSubType != ItemSubType.NoSubType)
					{
						constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor3, constructedText, TypeString(TypeStringOption.GetConnectionState), string.Empty);
					}
					if (this.IsUnusedDataSource)
					{
						constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor3, constructedText, Properties.Resources.status_Unused, string.Empty);
					}
					break;
				case ItemType.Server:
					// Data sources are counted recursively through the tree, or within the list
					// group when only a list item is attached.
					itemCount = GetItemCount(ItemType.DataSource, true);
					if (itemCount > 0)
					{
						itemTypeText = itemCount == 1 ? Properties.Resources.item_DataSource_singular : Properties.Resources.item_DataSource_plural;
						constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor3, constructedText, itemCount.ToString("N", _numberFormatNoDecimals), itemTypeText.ToLower(System.Globalization.CultureInfo.CurrentUICulture));
					}
					// IsConnectionStateInvalid reads each data source's live connection below the
					// server. The server description shows the connection-state word even when the
					// cached subtype has not been updated.
					if (this.IsConnectionStateInvalid())
					{
						constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor3, constructedText, TypeString(TypeStringOption.GetConnectionState), string.Empty);
					}
					break;
				case ItemType.Folder:
					itemCount = 0;

					// Only FolderDataSources counts recursively. The other two folder subtypes
					// count direct children only, and an unlisted subtype leaves the count at 0,
					// so nothing is appended.
					switch (this.ItemSubType)
					{
						case ItemSubType.FolderDataSources:
							itemCount = GetItemCount(ItemType.DataSource, true);
							itemTypeText = itemCount == 1 ? Properties.Resources.item_DataSource_singular : Properties.Resources.item_DataSource_plural;
							break;

						case ItemSubType.FolderExternalReferences:
							itemCount = GetItemCount(ItemType.ExternalReference, false);
							itemTypeText = itemCount == 1 ? Properties.Resources.item_ExternalReference_singular : Properties.Resources.item_ExternalReference_plural;
							break;

						case ItemSubType.FolderUnassociatedElementClasses:
							itemCount = GetItemCount(ItemType.ElementClass, false);
							itemTypeText = itemCount == 1 ? Properties.Resources.item_UnassociatedElementClass_singular : Properties.Resources.item_UnassociatedElementClass_plural;
							break;
					}
					if (itemCount > 0)
					{
						constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor3, constructedText, itemCount.ToString("N", _numberFormatNoDecimals), itemTypeText.ToLower(System.Globalization.CultureInfo.CurrentUICulture));
					}
					break;
				case ItemType.DiagramClass:
				case ItemType.ElementClass:
					if (_schematicUtils == null)
					{
						_schematicUtils = new SchematicUtilities();
					}

					ISchematicObjectClass schematicObjectClass = _schematicObject as ISchematicObjectClass;

					int attributeCount = _schematicUtils.GetAttributeCount(schematicObjectClass);
					// The association count is appended even when it is zero, unlike the attribute
					// and child counts. A count of 0 takes the plural word because only exactly 1
					// selects the singular.
					int itemAssociationCount = this.GetAssociatedCount();
					int childObjectCount = this.GetChildObjectCount();

					if (attributeCount > 0)
					{
						itemTypeText = attributeCount == 1 ? Properties.Resources.item_Attribute_singular : Properties.Resources.item_Attribute_plural;
						constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor3, constructedText, attributeCount.ToString("N", _numberFormatNoDecimals), itemTypeText.ToLower(System.Globalization.CultureInfo.CurrentUICulture));
					}

					if (this.ItemType == ItemType.DiagramClass)
					{
						itemTypeText = itemAssociationCount == 1 ? Properties.Resources.item_ElementClassAssociation_singular : Properties.Resources.item_ElementClassAssociation_plural;
					}
					else
					{
						itemTypeText = itemAssociationCount == 1 ? Properties.Resources.item_DiagramClassAssociation_singular : Properties.Resources.item_DiagramClassAssociation_plural;
					}
					constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor3, constructedText, itemAssociationCount.ToString("N", _numberFormatNoDecimals), itemTypeText.ToLower(System.Globalization.CultureInfo.CurrentUICulture));

					if (childObjectCount > 0)
					{
						if (this.ItemType == ItemType.DiagramClass)
						{
							itemTypeText = childObjectCount == 1 ? Properties.Resources.item_ChildDiagramClass_singular : Properties.Resources.item_ChildDiagramClass_plural;
						}
						else
						{
							itemTypeText = childObjectCount == 1 ? Properties.Resources.item_ChildElementClass_singular : Properties.Resources.item_ChildElementClass_plural;
						}
						constructedText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor3, constructedText, childObjectCount.ToString("N", _numberFormatNoDecimals), itemTypeText.ToLower(System.Globalization.CultureInfo.CurrentUICulture));
					}
					break;
			}
			return constructedText;
		}

		#endregion

		#region "Private Methods"

		/// <summary>
		/// Gets a simplified string representation of the type of the ProjectViewItem
		/// </summary>
		private string TypeString(TypeStringOption typeStringOption)
		{
			// GetConnectionState is handled before the type switch, so it applies to any item
			// type. It maps only the Open and Invalid subtypes; every other subtype, including
			// NoSubType, gives the Unknown word.
			string typeString;
			switch (typeStringOption)
			{
				case TypeStringOption.GetConnectionState:
					typeString = string.Empty;
					switch (this.ItemSubType)
					{
						case ItemSubType.ConnectionStateOpen:
							typeString = Properties.Resources.ConnectionState_Open;
							break;
						case ItemSubType.ConnectionStateInvalid:
							typeString = Properties.Resources.ConnectionState_Invalid;
							break;
						default:
							typeString = Properties.Resources.ConnectionState_Unknown;
							break;
					}
					return typeString;
			}

			switch (this.ItemType)
			{
				case ItemType.Attribute:
					// For each attribute subtype, GetSubTypeOnly returns just the subtype word.
					// Otherwise the "$(0) $(1)" template joins the subtype word and the singular
					// attribute noun. A subtype that is still unresolved falls back to the enum
					// name of the item type.
					switch (this.ItemSubType)
					{
						case ItemSubType.AttributeAssociatedField:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_AssociatedField;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_AssociatedField, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeConstant:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Constant;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Constant, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeDynamic:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Dynamic;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Dynamic, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeField:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Field;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Field, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeFormatted:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Formatted;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Formatted, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeFunction:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Function;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Function, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeGeometry:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Geometry;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Geometry, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeProperty:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_PropertySet;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_PropertySet, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeQuery:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Query;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Query, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeScript:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Script;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Script, Properties.Resources.item_Attribute_singular);
						case ItemSubType.AttributeStatic:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_Attribute_Static;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_Attribute_Static, Properties.Resources.item_Attribute_singular);
						default:
							return this.ItemType.ToString();
					}
				// Data sources, diagram classes and the other types below return a single noun,
				// whatever option other than GetConnectionState is passed.
				case ItemType.DataSource:
					return Properties.Resources.item_DataSource_singular;

				case ItemType.DiagramClass:
					return Properties.Resources.item_DiagramClass_singular;

				case ItemType.ElementClass:
					// Element classes follow the same pattern as attributes. The full form joins
					// the element kind (drawing, link, node, node-on-link, sub-link) with the
					// singular element-class noun.
					switch (this.ItemSubType)
					{
						case ItemSubType.ElementClassDrawing:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_ElementClass_Drawing;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_ElementClass_Drawing, Properties.Resources.item_ElementClass_singular);
						case ItemSubType.ElementClassLink:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_ElementClass_Link;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_ElementClass_Link, Properties.Resources.item_ElementClass_singular);
						case ItemSubType.ElementClassNode:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_ElementClass_Node;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_ElementClass_Node, Properties.Resources.item_ElementClass_singular);
						case ItemSubType.ElementClassNodeOnLink:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_ElementClass_NodeOnLink;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_ElementClass_NodeOnLink, Properties.Resources.item_ElementClass_singular);
						case ItemSubType.ElementClassSubLink:
							if (typeStringOption == TypeStringOption.GetSubTypeOnly)
							{
								return Properties.Resources.item_ElementClass_SubLink;
							}
							return _resUtils.ReplaceMacros("$(0) $(1)", Properties.Resources.item_ElementClass_SubLink, Properties.Resources.item_ElementClass_singular);
						default:
							return this.ItemType.ToString();
					}
				case ItemType.ExternalReference:
					return Properties.Resources.item_ExternalReference_singular;
				case ItemType.Folder:
					return Properties.Resources.item_Folder_singular;
				case ItemType.SchematicDataset:
					return Properties.Resources.item_SchematicDataset;
				case ItemType.Server:
					return Properties.Resources.item_Server;
				default:
					return this.ItemType.ToString();
			}
		}

		/// <summary>
		/// Calculates the number of associated SchematicElementClasses if the SchematicObject is a DiagramClass or the number of
		/// associated SchematicDiagramClasses if the SchematicObject is an ElementClass
		/// </summary>
		/// <returns>The number of associated schema objects</returns>
		private int GetAssociatedCount()
		{
			// The diagram class test comes first. An object implementing both interfaces is
			// counted by its associated element classes. Any other object, or none at all, gives
			// 0.
			if (_schematicObject == null)
			{
				return 0;
			}

			if (_schematicObject is ISchematicDiagramClass)
			{
				ISchematicDiagramClass schematicDiagramClass = _schematicObject as ISchematicDiagramClass;
				if (schematicDiagramClass != null)
				{
					return schematicDiagramClass.AssociatedSchematicElementClasses.Count;
				}
			}
			else if (_schematicObject is ISchematicElementClass)
			{
				ISchematicElementClass schematicElementClass = _schematicObject as ISchematicElementClass;
				if (schematicElementClass != null)
				{
					return schematicElementClass.AssociatedSchematicDiagramClasses.Count;
				}
			}
			return 0;
		}

		/// <summary>
		/// Calculates the number of contained child SchematicObjects 
		/// </summary>
		/// <returns>The number of contained child schema objects</returns>
		private int GetChildObjectCount()
		{
			// Any object implementing ISchematicObjectClassContainer reports the size of its
			// SchematicObjectClasses enumeration. Everything else, including a null object, gives
			// 0.
			if (_schematicObject == null)
			{
				return 0;
			}

			ISchematicObjectClassContainer schematicObjectClassContainer = _schematicObject as ISchematicObjectClassContainer;
			if (schematicObjectClassContainer != null)
			{
				return schematicObjectClassContainer.SchematicObjectClasses.Count;
			}
			return 0;
		}

		/// <summary>
		/// Calculates the items of a specific type contained by the ProjectViewItem's node
		/// </summary>
		private int GetItemCount(ItemType itemType, bool includeDescendants)
		{
			// The tree node is preferred. The list-item fallback counts only within the item's own
			// group and ignores includeDescendants.
			int itemCount = 0;
			if (_node != null)
			{
				itemCount = GetItemCount(_node, itemType, includeDescendants);
			}
			else if (_item != null)
			{
				itemCount = GetItemCount(_item, itemType);
			}
			return itemCount;
		}

		/// <summary>
		/// Calculates the items of a specific type contained by a TreeNode
		/// </summary>
		private int GetItemCount(TreeNode parentNode, ItemType itemType, bool includeDescendants)
		{
			// Each direct child whose wrapper has the requested type adds one. With
			// includeDescendants, every child that has children is searched too, whether or not it
			// matched. Example: a server with two folders each holding two data sources gives 0
			// without recursion and 4 with it.
			if (parentNode == null)
			{
				return 0;
			}

			int itemCount = 0;
			foreach (TreeNode tn in parentNode.Nodes)
			{
				ProjectViewItem pvi = tn.Tag as ProjectViewItem;
				if (pvi != null)
				{
					if (pvi.ItemType == itemType)
					{
						itemCount += 1;
					}
				}
				if (includeDescendants && tn.Nodes.Count > 0)
				{
					itemCount += GetItemCount(tn, itemType, includeDescendants);
				}
			}
			return itemCount;
		}

		/// <summary>
		/// Calculates the items of a specific type contained by ListViewItem's ListViewGroup
		/// </summary>
		private int GetItemCount(ListViewItem parentItem, ItemType itemType)
		{
			// The count covers every item in the same group, including this item itself when its
			// type matches.
			if (parentItem == null)
			{
				return 0;
			}

			int itemCount = 0;
			foreach (ListViewItem li in parentItem.Group.Items)
			{
				ProjectViewItem pvi = li.Tag as ProjectViewItem;
				if (pvi != null)
				{
					if (pvi.ItemType == itemType)
					{
						itemCount += 1;
					}
				}
			}
			return itemCount;
		}

		/// <summary>
		/// Assigns a node to the ProjectViewItem - aka used for tree view nodes
		/// </summary>
		private TreeNode SetThisNode(TreeNode node)
		{
			// The field is assigned before the null check, so passing null detaches the current
			// node. A non-null node gets its image before its Tag is pointed at this wrapper.
			_node = node;
			if (_node == null)
			{
				return null;
			}
			this.SetNodeImage();
			_node.Tag = this;
			return _node;
		}

		/// <summary>
		/// Assigns an image to the ProjectViewItem's node
		/// </summary>
		private void SetNodeImage()
		{
			// Folders show a fixed "FolderOpenState" image when selected. Every other type uses
			// the same key for both states.
			if (_node != null)
			{
				_node.ImageKey = ImageKey();
				if (this.ItemType == ItemType.Folder)
				{
					_node.SelectedImageKey = "FolderOpenState";
				}
				else
				{
					_node.SelectedImageKey = _node.ImageKey;
				}
			}
		}


		/// <summary>
		/// Assigns a ListViewItem to the ProjectViewItem
		/// </summary>
		private ListViewItem SetThisItem(ListViewItem item)
		{
			// Like SetThisNode: null detaches, and a non-null item gets its image and then its Tag
			// set to this wrapper.
			_item = item;
			if (_item == null)
			{
				return null;
			}
			this.SetItemImage();
			_item.Tag = this;
			return _item;
		}

		/// <summary>
		/// Assigns an image to the ProjectViewItem's ListViewItem
		/// </summary>
		private void SetItemImage()
		{
			if (_item != null)
			{
				_item.ImageKey = ImageKey();
			}
		}

		/// <summary>
		/// Checks to see if the connection state is invalid for the current objects and any of its descendants
		/// </summary>
		public bool IsConnectionStateInvalid()
		{
			// The item's own data source connection is checked first, then every child wrapper
			// recursively. The walk stops at the first invalid one. It reads the live connection
			// state rather than the cached subtype and does not change any images or colours.
			bool isInvalid = false;
			ISchematicDataSource schematicDataSource = _schematicObject as ISchematicDataSource;
			if (schematicDataSource != null)
			{
				isInvalid = schematicDataSource.SchematicConnection.State == esriSchematicConnectionState.esriSchematicConnectionStateInvalid;
			}

			if (!isInvalid && _node != null)
			{
				foreach (TreeNode tn in _node.Nodes)
				{
					ProjectViewItem pvi = tn.Tag as ProjectViewItem;
					if (pvi != null)
					{
						if (pvi.IsConnectionStateInvalid())
						{
							isInvalid = true;
							break;
						}
					}
				}
			}
			return isInvalid;
		}

		/// <summary>
		/// Updates the ProjectViewItem object
		/// </summary>
		public bool Update()
		{
			// The result means "something invalid was found". For diagram and element classes it
			// means no associations; for data sources it means an invalid connection. Only Server
			// items and FolderDataSources folders pass Update down to their children, so other
			// folders and classes refresh only themselves.
			bool isUpdated = false;
			switch (this.ItemType)
			{
				case ItemType.DiagramClass:
				case ItemType.ElementClass:
					if (this.UpdateFromAssociatedCount())
					{
						isUpdated = true;
					}
					this.SetNodeImage();
					this.SetItemImage();
					break;
				case ItemType.DataSource:
					if (this.UpdateFromConnectionState() == esriSchematicConnectionState.esriSchematicConnectionStateInvalid)
					{
						isUpdated = true;
					}
					break;
				default:
					this.SetNodeImage();
					this.SetItemImage();
					break;
			}

			if (_node != null)
			{
				foreach (TreeNode tn in _node.Nodes)
				{
					ProjectViewItem pvi = tn.Tag as ProjectViewItem;
					if (pvi != null)
					{
						bool canUpdate = false;
						switch (this.ItemType)
						{
							case ItemType.Server:
								canUpdate = true;
								break;
							case ItemType.Folder:
								canUpdate = this.ItemSubType == ItemSubType.FolderDataSources;
								break;
						}

						if (canUpdate)
						{
							if (pvi.Update())
							{
								isUpdated = true;
							}
						}
					}
				}
			}
			// Sub-items are refreshed after the children, so counts and states shown in the list
			// reflect this pass.
			this.UpdateListViewSubItems();

			// A server has no connection of its own. It becomes ConnectionStateInvalid when any
			// child reported true, and NoSubType otherwise. The images are then refreshed so the
			// key switches between "Server" and "Server_Invalid".
			if (this.ItemType == ItemType.Server)
			{
				// The server's state is derived from its children's updates
				this._itemSubType = isUpdated ? ItemSubType.ConnectionStateInvalid : ItemSubType.NoSubType;
				this.SetNodeImage();
				this.SetItemImage();
			}

			return isUpdated;
		}

		/// <summary>
		/// Updates the sub items of the ListViewItem
		/// </summary>
		public void UpdateListViewSubItems()
		{
			// Sub-items are filled only for a list item attached to a ListView in Details or Tile
			// view with at least five columns. Indexes 1 to 4 of SubItems line up with columns 1
			// to 4.
			if (_item == null)
			{
				return;
			}

			ListView listView = _item.ListView;
			if (listView == null)
			{
				return;
			}

			if (listView.View != View.Details && listView.View != View.Tile)
			{
				return;
			}

			// this check is here because the list view has to have enough columns first
			// otherwise the items exceed the columns.
			//
			if (listView.Columns.Count < 5)
				return;

			// This must be false for the per-sub-item ForeColor values set below to be drawn.
			_item.UseItemStyleForSubItems = false;
			ListViewItem.ListViewSubItem subItem = null;

			switch (this.ItemType)
			{
				case ItemType.DataSource:
					ISchematicDataSource schematicDataSource = _schematicObject as ISchematicDataSource;
					if (schematicDataSource == null)
					{
						return;
					}
					
					// In Details view, the only other view that reaches here, a data source keeps
					// only its own text. Sub-items are removed from the end down to index 1, so
					// the indexes stay valid and index 0, the item's own text, is kept. Only Tile
					// view gets the remark, state and usage lines.
					if (listView.View != View.Tile)
					{
						for (int i = _item.SubItems.Count - 1; i > 0; i--)
						{
							subItem = _item.SubItems[i];
							_item.SubItems.Remove(subItem);
						}
						return;
					}

					// Details/Tile 2. Connection Remarks
					//
					if (_item.SubItems.Count < 2)
					{
						subItem = _item.SubItems.Add(string.Empty);
					}
					else
					{
						subItem = _item.SubItems[1];
					}
					subItem.Text = (schematicDataSource != null && schematicDataSource.SchematicConnection != null) ? schematicDataSource.SchematicConnection.Description : string.Empty;
					subItem.ForeColor = SystemColors.GrayText;

					// Details/Tile 3. Connection State / Status
					//
					if (_item.SubItems.Count < 3)
					{
						subItem = _item.SubItems.Add(string.Empty);
					}
					else
					{
						subItem = _item.SubItems[2];
					}
					// UpdateFromConnectionState is called before TypeString because it refreshes
					// the cached subtype, image and text colour that TypeString and the list then
					// show. An open state is drawn green, invalid red, anything else grey.
					esriSchematicConnectionState connectionState = this.UpdateFromConnectionState();
					subItem.Text = this.TypeString(TypeStringOption.GetConnectionState);
					switch (connectionState)
					{
						case esriSchematicConnectionState.esriSchematicConnectionStateOpen:
							subItem.ForeColor = Color.Green;
							break;
						case esriSchematicConnectionState.esriSchematicConnectionStateInvalid:
							subItem.ForeColor = Color.Red;
							break;
						default:
							subItem.ForeColor = SystemColors.GrayText;
							break;
					}

					// Details/Tile 4. Usage State / Status
					//
					if (_item.SubItems.Count < 4)
					{
						subItem = _item.SubItems.Add(string.Empty);
					}
					else
					{
						subItem = _item.SubItems[3];
					}
					subItem.Text = this.IsUnusedDataSource ? Properties.Resources.status_Unused : string.Empty;
					subItem.ForeColor = SystemColors.GrayText;
					break;

				// External references follow the same rule: in Details view they keep only their
				// text, and in Tile view they show the external-reference noun as a second line.
				case ItemType.ExternalReference:
					if (listView.View != View.Tile)
					{
						for (int i = _item.SubItems.Count - 1; i > 0; i--)
						{
							subItem = _item.SubItems[i];
							_item.SubItems.Remove(subItem);
						}
						return;
					}

					// Details/Tile 2. Connection Remarks
					//
					if (_item.SubItems.Count < 2)
					{
						subItem = _item.SubItems.Add(string.Empty);
					}
					else
					{
						subItem = _item.SubItems[1];
					}
					subItem.Text = Properties.Resources.item_ExternalReference_singular;
					subItem.ForeColor = SystemColors.GrayText;
					break;

				case ItemType.DiagramClass:
				case ItemType.ElementClass:
					ISchematicObjectClass schematicObjectClass = _schematicObject as ISchematicObjectClass;
					if (schematicObjectClass == null)
					{
						return;
					}

					if (_schematicUtils == null)
					{
						_schematicUtils = new SchematicUtilities();
					}

					string itemText = string.Empty;
					int itemCount = 0;

					// Details/Tile 2. Type / Primary
					//
					if (_item.SubItems.Count < 2)
					{
						subItem = _item.SubItems.Add(string.Empty);
					}
					else
					{
						subItem = _item.SubItems[1];
					}
					// Tile view shows the full type string. Details view shows only the element
					// kind for element classes and nothing for diagram classes.
					if (listView.View == View.Tile)
					{
						itemText = this.TypeString(TypeStringOption.GetDefaultTypeString);
					}
					else
					{
						itemText = this.ItemType == ItemType.ElementClass ? this.TypeString(TypeStringOption.GetSubTypeOnly) : string.Empty;
					}
					subItem.Text = itemText;
					subItem.ForeColor = SystemColors.GrayText;

					// Details/Tile 3. Attributes
					//
					if (_item.SubItems.Count < 3)
					{
						subItem = _item.SubItems.Add(string.Empty);
					}
					else
					{
						subItem = _item.SubItems[2];
					}
					itemCount = _schematicUtils.GetAttributeCount(schematicObjectClass);
					itemText = itemCount.ToString("N", _numberFormatNoDecimals);
					if (listView.View == View.Tile)
					{
						// In Tile view, column 2's header text is combined with the number through
						// status_MessageConstructor2. Details view shows the bare number.
						itemText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor2, listView.Columns[2].Text, itemText);
					}
					subItem.Text = itemText;
					subItem.ForeColor = SystemColors.GrayText;

					// Details/Tile 4. Diagram Classes
					//
					if (_item.SubItems.Count < 4)
					{
						subItem = _item.SubItems.Add(string.Empty);
					}
					else
					{
						subItem = _item.SubItems[3];
					}
					itemCount = this.GetAssociatedCount();
					itemText = itemCount.ToString("N", _numberFormatNoDecimals);
					if (listView.View == View.Tile)
					{
						itemText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor2, listView.Columns[3].Text, itemText);
					}
					subItem.Text = itemText;
					// A zero association count is drawn red, matching the red item text that
					// UpdateFromAssociatedCount sets for the same condition.
					subItem.ForeColor = itemCount > 0 ? SystemColors.GrayText : Color.Red;

					// Details/Tile 5. Element Classes OR Diagram Classes
					//
					itemCount = this.GetChildObjectCount();
					// A diagram class with no child classes drops its fifth sub-item (index 4) and
					// stops there. Element classes show the child count even when it is zero.
					if (this.ItemType == ItemType.DiagramClass && itemCount == 0)
					{
						// remove the column if itemcount is zero for a Diagram Class
						//
						if (_item.SubItems.Count >= 5)
						{
							subItem = _item.SubItems[4];
							_item.SubItems.Remove(subItem);
						}
						return;
					}

					if (_item.SubItems.Count < 5)
					{
						subItem = _item.SubItems.Add(string.Empty);
					}
					else
					{
						subItem = _item.SubItems[4];
					}

					itemText = itemCount.ToString("N", _numberFormatNoDecimals);
					if (listView.View == View.Tile)
					{
						itemText = _resUtils.ReplaceMacros(Properties.Resources.status_MessageConstructor2, listView.Columns[4].Text, itemText);
					}
					subItem.Text = itemText;
					subItem.ForeColor = SystemColors.GrayText;
					break;
			}
		}

		/// <summary>
		/// Updates whether the data source of the ProjectViewItem is unused
		/// </summary>
		public void UpdateUnusedDataSource()
		{
			// Only data sources are affected. The direct cast throws InvalidCastException if the
			// data source does not implement ISchematicDataSourceDesign. The images are refreshed
			// because the unused flag selects the DataSource_Unused_* keys.
			ISchematicDataSource schematicDataSource = _schematicObject as ISchematicDataSource;
			if (schematicDataSource == null)
			{
				return;
			}
			ISchematicDataSourceDesign schematicDataSourceDesign = (ISchematicDataSourceDesign)schematicDataSource;
			this.IsUnusedDataSource = schematicDataSourceDesign.IsUnused();
			this.SetNodeImage();
			this.SetItemImage();
		}

		/// <summary>
		/// Updates the ItemSubType of the ProjectViewItem to ConnectionState
		/// </summary>
		private esriSchematicConnectionState UpdateFromConnectionState()
		{
			// There are three paths. A live data source reads its connection state and copies it
			// into the subtype. A DataSource item with no object maps its cached subtype back to a
			// state, normalising anything else to Unknown. Any other item returns Unknown without
			// touching the UI. The first two paths refresh the images and turn the text red when
			// the subtype is ConnectionStateInvalid.
			ISchematicDataSource schematicDataSource = _schematicObject as ISchematicDataSource;
			esriSchematicConnectionState state = esriSchematicConnectionState.esriSchematicConnectionStateUnknown;
			if (schematicDataSource != null)
			{
				state = schematicDataSource.SchematicConnection.State;
				switch (state)
				{
					case esriSchematicConnectionState.esriSchematicConnectionStateInvalid:
						_itemSubType = ItemSubType.ConnectionStateInvalid;
						break;
					case esriSchematicConnectionState.esriSchematicConnectionStateOpen:
						_itemSubType = ItemSubType.ConnectionStateOpen;
						break;
					case esriSchematicConnectionState.esriSchematicConnectionStateUnknown:
						_itemSubType = ItemSubType.ConnectionStateUnknown;
						break;
				}
			}
			else if (this.ItemType == ItemType.DataSource)
			{
				switch (this.ItemSubType)
				{
					case ItemSubType.ConnectionStateInvalid:
						state = esriSchematicConnectionState.esriSchematicConnectionStateInvalid;
						break;
					case ItemSubType.ConnectionStateOpen:
						state = esriSchematicConnectionState.esriSchematicConnectionStateOpen;
						break;
					case ItemSubType.ConnectionStateUnknown:
						state = esriSchematicConnectionState.esriSchematicConnectionStateUnknown;
						break;
					default:
						state = esriSchematicConnectionState.esriSchematicConnectionStateUnknown;
						_itemSubType = ItemSubType.ConnectionStateUnknown;
						break;
				}
			}
			else
			{
				return state;
			}

			this.SetNodeImage();
			this.SetItemImage();
			bool isInvalid = this.ItemSubType == ItemSubType.ConnectionStateInvalid;
			this.SetTextColor(isInvalid);
			return state;
		}

		/// <summary>
		/// Updates the ItemSubType of the ProjectViewItem to AssociatedCount
		/// </summary>
		private bool UpdateFromAssociatedCount()
		{
			// Zero associations count as invalid: a diagram class with no element classes, or an
			// element class with no diagram classes. Text colour is set only when the wrapped
			// object has the matching interface; otherwise the result is false and colours are
			// left alone.
			bool isInvalid = false;
			switch (this.ItemType)
			{
				case ItemType.DiagramClass:
					ISchematicDiagramClass schematicDiagramClass = _schematicObject as ISchematicDiagramClass;
					if (schematicDiagramClass != null)
					{
						isInvalid = schematicDiagramClass.AssociatedSchematicElementClasses.Count == 0;
						this.SetTextColor(isInvalid);
					}
					break;
				case ItemType.ElementClass:
					ISchematicElementClass schematicElementClass = _schematicObject as ISchematicElementClass;
					if (schematicElementClass != null)
					{
						isInvalid = schematicElementClass.AssociatedSchematicDiagramClasses.Count == 0;
						this.SetTextColor(isInvalid);
					}
					break;
			}
			return isInvalid;
		}

		/// <summary>
		/// Sets the color of the node/item text.
		/// </summary>
		/// <param name="invalid">If true, the color is Red, if false, the node color is default</param>
		/// <remarks>for nodes, it's their fore color for items
		/// it's forecolor also, so this encompasses both node and listviewitem contents.</remarks>
		private void SetTextColor(bool invalid)
		{
			// Red marks an invalid entry, and SystemColors.WindowText restores the default.
			// Whichever of the node and list item is attached is updated.
			if (_node != null)
				_node.ForeColor = invalid ? Color.Red : SystemColors.WindowText;
			if (_item != null)
				_item.ForeColor = invalid ? Color.Red : SystemColors.WindowText;
		}

		/// <summary>
		/// Returns a standardized ImageKey for the ProjectViewItem
		/// </summary>
		private string ImageKey()
		{
			// The keys name images in the controls' image lists, and "Question" is the fallback
			// for unresolved types and subtypes. A data source combines its connection state with
			// the unused flag into one of six keys. A server switches to "Server_Invalid" once
			// Update marks it invalid.
			switch (this.ItemType)
			{
				case ItemType.Attribute:
					switch (this.ItemSubType)
					{
						case ItemSubType.AttributeAssociatedField:
							return AssociatedFieldImageKey();
						case ItemSubType.AttributeConstant:
							return "AttributeConstant";
						case ItemSubType.AttributeDynamic:
							return "AttributeDynamic";
						case ItemSubType.AttributeField:
							return "AttributeField";
						case ItemSubType.AttributeFormatted:
							return "AttributeFormatted";
						case ItemSubType.AttributeFunction:
							return "AttributeFunction";
						case ItemSubType.AttributeGeometry:
							return "AttributeGeometry";
						case ItemSubType.AttributeProperty:
							return "AttributeProperty";
						case ItemSubType.AttributeQuery:
							return "AttributeQuery";
						case ItemSubType.AttributeScript:
							return "AttributeScript";
						case ItemSubType.AttributeStatic:
							return "AttributeStatic";
						default:
							return "Question";
					}
				case ItemType.Server:
					if (this.ItemSubType == ItemSubType.ConnectionStateInvalid)
					{
						return "Server_Invalid";
					}
					return "Server";
				case ItemType.DataSource:
					switch (this.ItemSubType)
					{
						case ItemSubType.ConnectionStateOpen:
							return this.IsUnusedDataSource ? "DataSource_Unused_Open" : "DataSource_Open";
						case ItemSubType.ConnectionStateInvalid:
							return this.IsUnusedDataSource ? "DataSource_Unused_Invalid" : "DataSource_Invalid";
						default:
							return this.IsUnusedDataSource ? "DataSource_Unused_Unknown" : "DataSource_Unknown";
					}
				case ItemType.DiagramClass:
					return "SchematicDiagramTemplate";
				case ItemType.ExternalReference:
					return "ExternalReference";
				case ItemType.ElementClass:
					// With a wrapped element class, the image comes from its geometry through
					// SchematicUtilities. A type-only entry without an object picks the image from
					// its subtype instead.
					if (_schematicObject != null)
					{
						if (_schematicUtils == null)
						{
							_schematicUtils = new SchematicUtilities();
						}
						return _schematicUtils.GetGeometryImageName(_schematicObject as ISchematicElementClass);
					}
					else
					{
						// Without a schematic object, the image is derived from the subtype only
						switch (this.ItemSubType)
						{
							case ItemSubType.ElementClassDrawing:
								return "ElementClassDrawing";
							case ItemSubType.ElementClassLink:
								return "ElementClassLink";
							case ItemSubType.ElementClassNode:
								return "ElementClassNode";
							case ItemSubType.ElementClassNodeOnLink:
								return "ElementClassNodeOnLink";
							case ItemSubType.ElementClassSubLink:
								return "ElementClassSubLink";
						}
						return "Question";
					}
				case ItemType.SchematicDataset:
					return "SchematicDataset";
				case ItemType.Folder:
					return "Folder";
				default:
					return "Question";
			}
		}

		/// <summary>
		/// Returns a standardized ImageKey for the AssociatedField ItemSubType 
		/// </summary>
		private string AssociatedFieldImageKey()
		{
			// An associated-field attribute that points at the shape field takes its owning
			// class's geometry image. A bare IField takes an image based on the field. An
			// associated field on any other column leaves associatedField null and gets
			// "GeodatabaseTable".
			IField associatedField = null;
			if (_schematicUtils == null)
			{
				_schematicUtils = new SchematicUtilities();
			}

			// If the associated field is the shape field, the image is taken from the
			// object class geometry; otherwise the field itself is used.
			//

			if (_schematicObject is ISchematicAttributeAssociatedField)
			{
				ISchematicAttributeAssociatedField schematicAttributeAssociatedField = _schematicObject as ISchematicAttributeAssociatedField;
				if (schematicAttributeAssociatedField != null)
				{
					if (schematicAttributeAssociatedField.AssociatedFieldName == Global.GetDescription(ECTableNames_Common.ELTF_SHAPE))
					{
						return _schematicUtils.GetGeometryImageName(schematicAttributeAssociatedField.SchematicObjectClass);
					}
				}
			}
			else if (_schematicObject is IField)
			{
				associatedField = _schematicObject as IField;
			}

			if (associatedField != null)
			{
				return _schematicUtils.GetGeometryImageName(associatedField);
			}
			return "GeodatabaseTable";
		}

		/// <summary>
		/// Initializes the list view 
		/// </summary>
		public bool InitializeListView()
		{
			// The list view is reached through this item. An item not attached to any ListView
			// gives false; otherwise the item's ListView is cleared and rebuilt.
			if (_item == null)
			{
				return false;
			}

			ListView listView = _item.ListView;
			return this.InitializeListView(listView);
		}

		/// <summary>
		/// Initializes the list view
		/// </summary>
		public bool InitializeListView(ListView listView)
		{
			// The list is rebuilt from scratch: the sorter, all items and all groups are cleared.
			// Then four fixed groups are added, each named and headed with a plural resource
			// string. GetListViewGroup later finds them by those names.
			if (listView == null)
			{
				return false;
			}

			listView.ListViewItemSorter = null;
			listView.Items.Clear();
			listView.Groups.Clear();

			// These groups are always here
			new ProjectViewItem(listView.Groups.Add(Properties.Resources.item_DiagramClass_plural, Properties.Resources.item_DiagramClass_plural), ItemType.DiagramClass);
			new ProjectViewItem(listView.Groups.Add(Properties.Resources.item_ElementClass_plural, Properties.Resources.item_ElementClass_plural), ItemType.ElementClass);
			new ProjectViewItem(listView.Groups.Add(Properties.Resources.item_ExternalReference_plural, Properties.Resources.item_ExternalReference_plural), ItemType.ExternalReference);

			ListViewGroup listViewGroup = listView.Groups.Add(Properties.Resources.item_DataSource_plural, Properties.Resources.item_DataSource_plural);
			new ProjectViewItem(listViewGroup, ItemType.Folder, ItemSubType.FolderDataSources);

			// Last item is list special data link
			ListViewItem listViewItem = listViewGroup.Items.Add(Properties.Resources.item_ListDataSources, Properties.Resources.item_ListDataSources, null);
			listView.Items.Add(listViewItem);
			listViewItem.ForeColor = System.Drawing.SystemColors.HotTrack;
			listViewItem.Font = new System.Drawing.Font(listView.Font, System.Drawing.FontStyle.Underline);
			listViewItem.ToolTipText = Properties.Resources.item_ListDataSources_Tooltip;
			listView.ShowItemToolTips = true;
			// The marker string in Tag tells GetListViewGroup that the groups already exist. A
			// ListView without it is rebuilt, and its items are cleared, on first lookup.
			listView.Tag = _initializedListView;
			return true;
		}

		/// <summary>
		/// Creates a new ListViewItem from the ProjectViewItem's TreeNode and adds the ListViewItem to the provided ListView
		/// </summary>
		public ListViewItem AddListViewItemFromTreeNode(ListView listView)
		{
			return this.AddListViewItemFromTreeNode(listView, false);
		}

		/// <summary>
		/// Creates a new ListViewItem from the ProjectViewItem's TreeNode and adds the ListViewItem to the provided ListView
		/// </summary>
		public ListViewItem AddListViewItemFromTreeNode(ListView listView, bool allowDuplicates)
		{
			// A tree node is required: its Name (or Text when the Name is empty) becomes the item
			// key, and its text, image and colour are copied. Without a node the result is null.
			if (_node == null)
			{
				return null;
			}

			// Resolving the group can call InitializeListView. On a ListView not yet marked, that
			// clears every existing item before this one is added.
			ListViewGroup listViewGroup = GetListViewGroup(listView);
			if (_item == null)
			{
				string key = _node.Name;
				if (string.IsNullOrEmpty(key))
				{
					key = _node.Text;
				}
				ListViewItem listViewItem = null;
				// Without duplicates, an existing item with the same key in the target group, or
				// in the whole list when there is no group, is reused. SetThisItem then retags it
				// to this wrapper.
				if (!allowDuplicates)
				{
					if (listViewGroup != null)
					{
						listViewItem = listViewGroup.Items[key];
					}
					else
					{
						listViewItem = listView.Items[key];
					}
				}

				if (listViewItem == null)
				{
					listViewItem = new ListViewItem(_node.Text, _node.ImageKey, listViewGroup);
					listViewItem.Name = key;
					listViewItem.ForeColor = _node.ForeColor;
				}

				if (listViewItem != null)
				{
					this.SetThisItem(listViewItem);
				}
			}

			// Add the item to the list view
			if (_item != null)
			{
				// The item is moved into the resolved group, possibly null, and added to the
				// ListView only if it is not already in one. This avoids a second insertion of a
				// reused item.
				_item.Group = listViewGroup;
				if (_item.ListView == null)
				{
					listView.Items.Add(_item);
				}
			}

			this.UpdateListViewSubItems();
			this.UpdateGroupHeader(listViewGroup);
			return _item;
		}

		/// <summary>
		/// Gets the ListViewGroup of the ProjectViewItem's item
		/// </summary>
		private ListViewGroup GetListViewGroup()
		{
			// The group is resolved through the item's current ListView. A detached item gives
			// null.
			if (_item != null)
			{
				return GetListViewGroup(_item.ListView);
			}
			return null;
		}

		/// <summary>
		/// Gets the ListViewGroup of the ProjectViewItem's item
		/// </summary>
		private ListViewGroup GetListViewGroup(ListView listView)
		{
			if (listView == null)
			{
				return null;
			}

			// Attributes never get a group. The check comes before initialization, so an attribute
			// does not trigger a rebuild of an unmarked list.
			if (this.ItemType == ItemType.Attribute)
			{
				return null;
			}

			if (listView.Tag == null || ((string)listView.Tag != _initializedListView))
			{
				InitializeListView(listView);
			}

			switch (this.ItemType)
			{
				case ItemType.DiagramClass:
					return listView.Groups[Properties.Resources.item_DiagramClass_plural];
				case ItemType.ElementClass:
					return listView.Groups[Properties.Resources.item_ElementClass_plural];
				case ItemType.ExternalReference:
					return listView.Groups[Properties.Resources.item_ExternalReference_plural];
				case ItemType.DataSource:
					// A data source under a parent node goes into a per-parent group, keyed by the
					// parent's Name and headed with its Text. The group is created on demand with
					// a Server wrapper. Without a parent it falls back to the general data sources
					// group.
					if (_node != null && _node.Parent != null)
					{
						if (_schematicUtils == null)
						{
							_schematicUtils = new SchematicUtilities();
						}
						ListViewGroup listViewGroup = _schematicUtils.FindListViewGroup(listView, _node.Parent.Name);
						if (listViewGroup == null)
						{
							listViewGroup = listView.Groups.Add(_node.Parent.Name, _node.Parent.Text);
							new ProjectViewItem(listViewGroup, ItemType.Server);
						}
						return listViewGroup;
					}
					return listView.Groups[Properties.Resources.item_DataSource_plural];
				default:
					return null;
			}
		}

		/// <summary>
		/// Updates the ListViewGroup text
		/// </summary>
		private void UpdateGroupHeader(ListViewGroup listViewGroup)
		{
			// A null group is ignored. Otherwise the header is recomputed from the group's current
			// items.
			if (listViewGroup != null)
				listViewGroup.Header = this.GroupHeaderText(listViewGroup);
		}

		/// <summary>
		/// Gets a ListViewGroup's text
		/// </summary>
		private string GroupHeaderText(ListViewGroup listViewGroup)
		{
			// The group holding the list-data-sources link keeps its fixed header. Any other
			// header is built from GroupHeaderTemplate with the group name, the count with no
			// decimals and a noun. Example: three items give "3" with the plural noun in lower
			// case. The noun depends on this wrapper's type, not on the group's contents.
			if (listViewGroup == null)
			{
				return string.Empty;
			}

			// the group holding the special "list data sources" item keeps its header
			//
			if (listViewGroup.Items[Properties.Resources.item_ListDataSources] != null)
				return listViewGroup.Header;

			return _resUtils.ReplaceMacros(Properties.Resources.GroupHeaderTemplate, listViewGroup.Name,
				listViewGroup.Items.Count.ToString("N", _numberFormatNoDecimals),
				GetItemText(listViewGroup.Items.Count, true));
		}

		/// <summary>
		/// Gets an appropriate string representing the type of item being added to the ListViewItem
		/// </summary>
		private string GetItemText(int itemCount, bool toLower)
		{
			// Data sources are counted as connections and everything else as items. Only a count
			// of exactly 1 takes the singular, so 0 and 2 both use the plural. Lower-casing uses
			// the current UI culture.
			string itemText = string.Empty;

			if (this.ItemType == ItemType.DataSource)
			{
				itemText = itemCount == 1 ? Properties.Resources.item_Connection_singular : Properties.Resources.item_Connection_plural;
			}
			else
			{
				itemText = itemCount == 1 ? Properties.Resources.item_Item_singular : Properties.Resources.item_Item_plural;
			}

			if (toLower)
			{
				itemText = itemText.ToLower(System.Globalization.CultureInfo.CurrentUICulture);
			}
			return itemText;
		}
		#endregion
	}
}
