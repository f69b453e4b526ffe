/*
 * Tests that drive the editor's main window through an EditorSession, checking new, edit and
 * delete of diagram classes, element classes and attributes. Each test builds a dataset with a
 * build action, opens it, selects tree nodes by name path, clicks menu items and sets controls on
 * the property page reached through reflection (F, Page, Choose). SaveAndRead then saves from the
 * toolbar and opens the file again, so the assertions check what was written. Answers for the
 * message boxes an action raises are handed to session.Answer, and session.Answered is then read
 * to check which messages appeared and how many.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.CustomControls;
using SchematicDatasetEditor.Properties;
using Xunit;

namespace SchematicDatasetEditor.Tests
{
    /// <summary>New, edit and delete of diagram classes, element classes and attributes through the property pages.</summary>
    public class ClassAndAttributeTests
    {
        /// <summary>
        /// Class id given through a UIDClass when two tests create the attribute Voltage; only the
        /// attribute's name and later edits are checked, never this id.
        /// </summary>
        private const string Constant = "{3AD9D8B8-0A1D-4F32-ABB5-54B848A46F85}";

        /// <summary>
        /// Base dataset for most tests: the diagram class Feeders with the node element class
        /// Stations associated to it, which the tests reach as Network, Feeders, Stations in the
        /// tree.
        /// </summary>
        private static void Build(SchematicDatasetClass dataset)
        {
            ISchematicDiagramClass feeders = dataset.CreateSchematicDiagramClass("Feeders");
            feeders.AssociateSchematicElementClass(dataset.CreateSchematicElementClass("Stations", esriSchematicElementType.esriSchematicNodeType));
        }

        /// <summary>
        /// Builds the dataset with the given action, opens it and empties Answered, so each test
        /// counts only the messages raised by its own steps.
        /// </summary>
        private static EditorSession Open(Action<SchematicDatasetClass> build)
        {
            EditorSession session = new EditorSession(build).Open();
            session.Answered.Clear(); // the test runner's command line taken for a dataset path
            return session;
        }

        /// <summary>
        /// Reads an instance field of either access by name, so tests reach designer controls
        /// whatever their visibility; a misspelt name makes GetField return null and the GetValue
        /// call throw NullReferenceException.
        /// </summary>
        private static T F<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>The property page editDiagramClass1, editElementClass1 or editAttribute1 of the main window.</summary>
        private static T Page<T>(EditorSession session) { return session.Get<T>("edit" + typeof(T).Name.Substring(4) + "1"); }

        /// <summary>
        /// Selects the node at the name path, then pumps the message queue so work that follows the
        /// selection, such as showing the matching property page, is done before the test reads the
        /// page.
        /// </summary>
        private static void Select(EditorSession session, params string[] path)
        {
            session.Dialog.projectTreeView.SelectedNode = session.Node(path);
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks the named menu item inside session.Answer with the given dialog results, then
        /// pumps messages like Select does.
        /// </summary>
        private static void Click(EditorSession session, string menuItem, params DialogResult[] answers)
        {
            session.Answer(() => session.Get<ToolStripMenuItem>(menuItem).PerformClick(), answers);
            Application.DoEvents();
        }

        /// <summary>
        /// FindStringExact gives -1 when no item has this exact text, which clears the selection;
        /// the assert then fails and reports the missing text.
        /// </summary>
        private static void Choose(object page, string comboBox, string text)
        {
            ComboBox box = F<ComboBox>(page, comboBox);
            box.SelectedIndex = box.FindStringExact(text);
            Assert.True(box.SelectedIndex >= 0, text);
        }

        /// <summary>
        /// Clicks the page's ok_Button found by field name, with the given answers; unlike Click,
        /// no message pump follows.
        /// </summary>
        private static void Ok(EditorSession session, object page, params DialogResult[] answers)
        {
            session.Answer(() => F<Button>(page, "ok_Button").PerformClick(), answers);
        }

        /// <summary>Saves through the toolbar and reads the dataset file again.</summary>
        private static SchematicDatasetClass SaveAndRead(EditorSession session)
        {
            // The dataset returned comes from SchematicDatasetClass.Open on DatasetPath, so
            // assertions see what the save wrote rather than the objects the editor still holds.
            session.Dialog.projectToolStripButton_Save.PerformClick();
            return SchematicDatasetClass.Open(session.DatasetPath);
        }

        /// <summary>
        /// Looks the attribute up by name on the class's attribute container; a null result makes
        /// the callers' casts give null and their property reads throw.
        /// </summary>
        private static ISchematicAttribute Attribute(ISchematicObjectClass objectClass, string name)
        {
            return ((ISchematicAttributeContainer)objectClass).GetSchematicAttribute(name, false);
        }

        [Fact]
        public void NewDiagramClassIsSavedWithItsSettings()
        {
            using (EditorSession session = Open(Build))
            {
                Select(session, "Network");
                Click(session, "menuItem_NewItem_NewDiagramClass");
                EditDiagramClass page = Page<EditDiagramClass>(session);
                page.diagramClass_Name_TextBox.Text = "Traces";
                F<CheckBox>(page, "diagramClass_AlwaysLoadDiagrams_CheckBox").Checked = true;
                F<RadioButton>(page, "builder_RadioButton_XML").Checked = true;
                ComboBox layouts = F<ComboBox>(page, "diagramClass_Layout_ImageComboBox");
                // Picks the last layout; the assertion compares the saved algorithm label with
                // whatever text the box shows, so it does not depend on the list's order or
                // length.
                layouts.SelectedIndex = layouts.Items.Count - 1;
                Ok(session, page);

                // After OK the tree selects the new class's node.
                Assert.Equal("Traces", session.Dialog.projectTreeView.SelectedNode.Text);
                ISchematicDiagramClass traces = SaveAndRead(session).GetSchematicDiagramClass("Traces");
                Assert.True(traces.AlwaysLoadDiagrams);
                // The XML builder radio button is expected to save the builder named XML Builder.
                Assert.Equal("XML Builder", ((ISchematicBuilderDescription)traces.SchematicBuilder).Name);
                Assert.Equal(layouts.Text, traces.SchematicAlgorithm.Label);
            }
        }

        [Fact]
        public void NewDiagramClassWithAnEmptyTakenOrInvalidNameIsNotCreatedAsIs()
        {
            using (EditorSession session = Open(Build))
            {
                Select(session, "Network");
                Click(session, "menuItem_NewItem_NewDiagramClass");
                EditDiagramClass page = Page<EditDiagramClass>(session);
                page.diagramClass_Name_TextBox.Text = " ";
                // A name of only a space leaves OK disabled, so no create is tried.
                Assert.False(page.ok_Button.Enabled);

                // This differs from the existing Feeders only in letter case; one creation error
                // is expected and the dataset still holds one diagram class, so taken names match
                // regardless of case.
                page.diagramClass_Name_TextBox.Text = "FEEDERS";
                Ok(session, page, DialogResult.OK);
                Assert.Single(session.Answered, a => a.StartsWith(Resources.error_CreatingObject_Title));
                Assert.Equal(1, ((ISchematicDiagramClassContainer)session.Loader.SchematicDataset).SchematicDiagramClasses.Count);

                // an invalid table name is offered fixed: refused; leaving the page asks to create it, then accepted
                page.diagramClass_Name_TextBox.Text = "High voltage";
                // No refuses the offered name; the page stays up with OK still shown.
                Ok(session, page, DialogResult.No);
                Assert.True(page.ok_Button.Visible);
                // OnLeave is called through EditorSession.Call with two Yes answers for the
                // questions leaving the page raises.
                session.Answer(() => EditorSession.Call(page, "OnLeave", EventArgs.Empty), DialogResult.Yes, DialogResult.Yes);
                Assert.Contains(session.Answered, a => a.StartsWith(Resources.message_ItemIsNotCreated_Title));
                // The space in the name is saved as an underscore.
                Assert.NotNull(SaveAndRead(session).GetSchematicDiagramClass("High_voltage"));
            }
        }

        [Fact]
        public void EditedDiagramClassIsSaved()
        {
            using (EditorSession session = Open(Build))
            {
                Select(session, "Network", "Feeders");
                EditDiagramClass page = Page<EditDiagramClass>(session);
                // No OK click: on an existing class the page's changes reach the dataset as the
                // controls change, since SaveAndRead follows directly.
                F<CheckBox>(page, "diagramClass_AlwaysLoadDiagrams_CheckBox").Checked = true;
                Choose(page, "diagramClass_DefaultNodeClass_ImageComboBox", "Stations");
                ComboBox layouts = F<ComboBox>(page, "diagramClass_Layout_ImageComboBox");
                // Index 1 is an arbitrary layout; the assertion reads the box's text rather than a
                // fixed name.
                layouts.SelectedIndex = 1;

                ISchematicDiagramClass feeders = SaveAndRead(session).GetSchematicDiagramClass("Feeders");
                Assert.True(feeders.AlwaysLoadDiagrams);
                Assert.Equal("Stations", feeders.DefaultSchematicNodeClass.Name);
                Assert.Equal(layouts.Text, feeders.SchematicAlgorithm.Label);
            }
        }

        [Fact]
        public void NewElementClassUnderADiagramClassIsAssociatedAndSaved()
        {
            using (EditorSession session = Open(Build))
            {
                Select(session, "Network", "Feeders");
                // The new element class is created from the diagram class's own menu, which is why
                // it is expected to be associated with Feeders.
                Click(session, "menuItem_DiagramClass_NewElementClass");
                EditElementClass page = Page<EditElementClass>(session);
                F<TextBox>(page, "elementClass_Name_TextBox").Text = "Lines";
                Choose(page, "elementClass_Type_ImageComboBox", Resources.item_ElementClass_Link);
                Ok(session, page);

                Assert.NotNull(session.Node("Network", "Feeders", "Lines"));
                ISchematicElementClass lines = SaveAndRead(session).GetSchematicElementClass("Lines");
                Assert.Equal(esriSchematicElementType.esriSchematicLinkType, lines.SchematicElementType);
                // Choosing the link type is expected to give the class polyline geometry without
                // setting it on the page.
                Assert.Equal(esriGeometryType.esriGeometryPolyline, lines.GeometryType);
                Assert.Equal("Feeders", lines.AssociatedSchematicDiagramClasses.Next().Name);
            }
        }

        [Fact]
        public void EditedElementClassIsSaved()
        {
            using (EditorSession session = Open(Build))
            {
                Select(session, "Network");
                Click(session, "menuItem_NewItem_NewElementClass");
                EditElementClass page = Page<EditElementClass>(session);
                // OK with the page's default values; the same page object is then edited, and
                // these edits apply to the class just created.
                Ok(session, page);

                // not saved yet: its geometry can still change
                Choose(page, "elementClass_Geometry_ImageComboBox", Resources.GeometryType_Polygon);
                // Renamed after the geometry change; the class is later read back under the new
                // name.
                F<TextBox>(page, "elementClass_Name_TextBox").Text = "Zones";
                Choose(page, "elementClass_Parent_ImageComboBox", "Stations");
                Choose(page, "query_EvalMode_ImageComboBox", Resources.QueryEvaluationMode_LoadEvaluation);
                // None of these edits raised a message.
                Assert.Empty(session.Answered);

                ISchematicElementClass zones = SaveAndRead(session).GetSchematicElementClass("Zones");
                Assert.Equal(esriGeometryType.esriGeometryPolygon, zones.GeometryType);
                Assert.Equal("Stations", zones.Parent.Name);
                // The load evaluation item is expected to be saved as the load evaluation mode.
                Assert.Equal(esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeLoad, zones.ExternalQueryEvaluationMode);
            }
        }

        [Fact]
        public void ChangedElementTypeKeepsTheAssociations()
        {
            using (EditorSession session = Open(Build))
            {
                Select(session, "Network", "Feeders", "Stations");
                // Changes Stations, shown under Feeders, to node-on-link; the assertions check
                // that the association to Feeders survives the change.
                Choose(Page<EditElementClass>(session), "elementClass_Type_ImageComboBox", Resources.item_ElementClass_NodeOnLink);

                ISchematicElementClass stations = SaveAndRead(session).GetSchematicElementClass("Stations");
                Assert.Equal(esriSchematicElementType.esriSchematicNodeOnLinkType, stations.SchematicElementType);
                Assert.Equal("Feeders", stations.AssociatedSchematicDiagramClasses.Next().Name);
            }
        }

        [Fact]
        public void AssociatedObjectClassIsSavedAndItsFieldsAreOffered()
        {
            using (EditorSession session = Open(dataset =>
            {
                Build(dataset);
                // Writes a CSV beside the dataset file, with a header naming the fields NAME, KV
                // and SHAPE and their types; the test expects it offered as object class
                // Substations of the data source net.gdb.
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(dataset.FilePath), "Substations.csv"), "NAME,KV:int,SHAPE:point\n");
            }))
            {
                Select(session, "Network", "Feeders", "Stations");
                Choose(Page<EditElementClass>(session), "associatedObjectClass_DataSource_ImageComboBox", "net.gdb");
                // Choosing the data source fills the object class box with Substations, its only
                // object class.
                Assert.Equal("Substations", F<ComboBox>(Page<EditElementClass>(session), "associatedObjectClass_ObjectClass_ImageComboBox").Text);

                Click(session, "menuItem_ElementClass_NewAttribute");
                EditAttribute page = Page<EditAttribute>(session);
                // With an associated object class set, a new attribute starts as the associated
                // field kind.
                Assert.Equal(Resources.item_Attribute_AssociatedField, F<ComboBox>(page, "attribute_Type_ImageComboBox").Text);
                Choose(page, "attribute_AssociatedField_ImageComboBox", "KV");
                Ok(session, page);
                Assert.Empty(session.Answered);

                ISchematicElementClass stations = SaveAndRead(session).GetSchematicElementClass("Stations");
                Assert.Equal("net.gdb", stations.AssociatedObjectClassDataSource.Name);
                // Substations is expected to be saved as object class id 1.
                Assert.Equal(1, stations.AssociatedObjectClassID);
                // The attribute was never renamed, so it is read back under the default new
                // attribute name.
                Assert.Equal("KV", ((ISchematicAttributeAssociatedField)Attribute(stations, Resources.NewDefaultName_Attribute)).AssociatedFieldName);
            }
        }

        [Fact]
        public void NewAttributeOfEachKindIsSavedWithItsProperties()
        {
            using (EditorSession session = Open(Build))
            {
                // Function attributes are expected to take their prog id from this setting,
                // checked on A4 below.
                Settings.Default.ExternalReferences = "Network.Functions"; // an external reference to choose
                // Each entry pairs an attribute kind's display name with the page edits that kind
                // needs; the property set and query kinds need none.
                Dictionary<string, Action<EditAttribute>> kinds = new Dictionary<string, Action<EditAttribute>>
                {
                    { Resources.item_Attribute_Constant, page => F<TextBox>(page, "attribute_Value_TextBox").Text = "42" },
                    { Resources.item_Attribute_Field, page =>
                        {
                            // Selects the first identifier in the From list and moves it across by
                            // calling the button's click handler directly, giving the field
                            // attribute exactly one field name.
                            F<ListView>(page, "identifiers_ListView_From").Items[0].Selected = true;
                            EditorSession.Call(page, "identifiers_Button_Right_Click", null, EventArgs.Empty);
                        } },
                    { Resources.item_Attribute_Formatted, page => F<TextBox>(page, "format_TextBox").Text = "%s km" },
                    { Resources.item_Attribute_Function, page => F<TextBox>(page, "function_FunctionName_TextBox").Text = "Length" },
                    { Resources.item_Attribute_Geometry, page => F<RadioButton>(page, "geometry_RadioButton_YCoordinate").Checked = true },
                    { Resources.item_Attribute_PropertySet, page => { } },
                    { Resources.item_Attribute_Query, page => { } },
                    { Resources.item_Attribute_Script, page => F<TextBox>(page, "script_TextBox").Text = "Length = 1" },
                };
                // Counts the attributes made so far, naming them A1 to A8 in the order the loop
                // visits the kinds.
                int n = 0;
                foreach (KeyValuePair<string, Action<EditAttribute>> kind in kinds)
                {
                    // Stations is selected again on each pass because OK moves the selection to
                    // the new attribute's node, as the assertion below checks.
                    Select(session, "Network", "Feeders", "Stations");
                    Click(session, "menuItem_ElementClass_NewAttribute");
                    EditAttribute page = Page<EditAttribute>(session);
                    Choose(page, "attribute_Type_ImageComboBox", kind.Key);
                    F<TextBox>(page, "attribute_Name_TextBox").Text = "A" + (++n);
                    kind.Value(page);
                    Ok(session, page);
                    Assert.Equal("A" + n, session.Dialog.projectTreeView.SelectedNode.Text);
                }
                Assert.Empty(session.Answered);

                ISchematicElementClass stations = SaveAndRead(session).GetSchematicElementClass("Stations");
                Assert.Equal("42", ((ISchematicAttributeConstant)Attribute(stations, "A1")).ConstantValue);
                Assert.Single((string[])((ISchematicAttributeField)Attribute(stations, "A2")).FieldNames);
                Assert.Equal("%s km", ((ISchematicAttributeFormatted)Attribute(stations, "A3")).Format);
                Assert.Equal("Network.Functions", ((ISchematicAttributeFunction)Attribute(stations, "A4")).UserProgId);
                Assert.Equal("Length", ((ISchematicAttributeFunction)Attribute(stations, "A4")).FunctionName);
                Assert.Equal(esriSchematicAttributeGeometryType.esriSAGeometryY, ((ISchematicAttributeGeometry)Attribute(stations, "A5")).AttributeGeometryType);
                // The property set kind had no page edits, and its property name is expected to
                // equal the attribute name A6.
                Assert.Equal("A6", ((ISchematicAttributeProperty)Attribute(stations, "A6")).PropertyName);
                Assert.IsAssignableFrom<ISchematicAttributeQuery>(Attribute(stations, "A7"));
                Assert.Equal("Length = 1", ((ISchematicAttributeScript)Attribute(stations, "A8")).Script);
            }
        }

        [Fact]
        public void EditedAttributeIsSaved()
        {
            using (EditorSession session = Open(dataset =>
            {
                Build(dataset);
                // The attribute Voltage belongs to the diagram class Feeders, so its node sits
                // directly under Feeders.
                dataset.GetSchematicDiagramClass("Feeders").CreateSchematicAttribute("Voltage", new UIDClass { Value = Constant });
            }))
            {
                Select(session, "Network", "Feeders", "Voltage");
                EditAttribute page = Page<EditAttribute>(session);
                F<TextBox>(page, "attribute_Name_TextBox").Text = "Label";
                // Switches the attribute's kind while editing an existing attribute, then fills in
                // the formatted kind's format.
                Choose(page, "attribute_Type_ImageComboBox", Resources.item_Attribute_Formatted);
                F<TextBox>(page, "format_TextBox").Text = "Feeder %s";
                F<RadioButton>(page, "storage_RadioButton_Field").Checked = true;
                F<RadioButton>(page, "evaluation_RadioButton_Build").Checked = true;
                Assert.Empty(session.Answered);
                // The rename already shows in the tree before saving.
                Assert.Equal("Label", session.Dialog.projectTreeView.SelectedNode.Text);

                ISchematicAttribute label = Attribute(SaveAndRead(session).GetSchematicDiagramClass("Feeders"), "Label");
                Assert.Equal("Feeder %s", ((ISchematicAttributeFormatted)label).Format);
                // The saved format is expected to have exactly one parameter name, matching its
                // one %s.
                Assert.Single((string[])((ISchematicAttributeFormatted)label).ParameterNames);
                Assert.Equal(esriSchematicAttributeStorageMode.esriAttributeStorageAsField, ((ISchematicAttributeManagement)label).StorageMode);
                Assert.Equal(esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnBuild, ((ISchematicAttributeManagement)label).EvaluationMode);
            }
        }

        [Fact]
        public void DeletedClassesAndAttributesAreGoneFromTheFile()
        {
            using (EditorSession session = Open(dataset =>
            {
                Build(dataset);
                // Voltage hangs under Stations, and Traces is created with no element classes, so
                // all three deletions below need no question.
                dataset.GetSchematicElementClass("Stations").CreateSchematicAttribute("Voltage", new UIDClass { Value = Constant });
                dataset.CreateSchematicDiagramClass("Traces");
            }))
            {
                Select(session, "Network", "Feeders", "Stations", "Voltage");
                Click(session, "menuItem_Attribute_Delete");
                // The attribute's node is gone as soon as the delete runs.
                Assert.Null(session.Node("Network", "Feeders", "Stations", "Voltage"));
                Select(session, "Network", "Feeders", "Stations");
                // With an element class selected, the toolbar's Edit drop-down is expected to be
                // available.
                Assert.True(session.Get<ToolStripDropDownButton>("projectDropDownButton_Edit").Available); // the toolbar's Delete
                Click(session, "menuItem_ElementClass_Delete");
                Select(session, "Network", "Traces");
                Click(session, "menuItem_DiagramClass_Delete");
                // No deletion asked anything, since none of these classes had diagrams or
                // children.
                Assert.Empty(session.Answered);
                Assert.Null(session.Node("Network", "Traces"));

                SchematicDatasetClass saved = SaveAndRead(session);
                Assert.Null(saved.GetSchematicElementClass("Stations"));
                Assert.Null(saved.GetSchematicDiagramClass("Traces"));
                // Deleting Stations also removed its association, leaving Feeders with no element
                // classes.
                Assert.Equal(0, saved.GetSchematicDiagramClass("Feeders").AssociatedSchematicElementClasses.Count);
            }
        }

        [Fact]
        public void DeletingAnElementClassWithFeaturesInADiagramAsksFirstAndTakesThemAlong()
        {
            // Built but not opened yet: the dataset file is edited below first, so the editor
            // loads the added feature when it opens.
            using (EditorSession session = new EditorSession(dataset =>
            {
                Build(dataset);
                dataset.CreateSchematicDiagram("Feeder 1", dataset.GetSchematicDiagramClass("Feeders"), dataset.DefaultSchematicDataSource, "someone");
            }))
            {
                string file = SchematicDatasetClass.FindFile(session.DatasetPath);
                XDocument document = XDocument.Load(file);
                // Adds to the stored diagram a feature of the Stations class, so Stations now has
                // features in a diagram.
                document.Root.Element("Diagram").Add(new XElement("Feature", new XAttribute("elementClass", "Stations")));
                document.Save(file);
                session.Open();
                // Clears the messages from opening, as the Open helper does.
                session.Answered.Clear();
                Select(session, "Network", "Feeders", "Stations");
                // No to the question keeps the class: exactly one question was asked and the node
                // is still there.
                Click(session, "menuItem_ElementClass_Delete", DialogResult.No);
                Assert.Single(session.Answered);
                Assert.NotNull(session.Node("Network", "Feeders", "Stations"));
                // Yes deletes the class and, as checked after saving, removes its feature from the
                // diagram.
                Click(session, "menuItem_ElementClass_Delete", DialogResult.Yes);
                Assert.Null(session.Node("Network", "Feeders", "Stations"));

                Assert.Null(SaveAndRead(session).GetSchematicElementClass("Stations"));
                Assert.Empty(XDocument.Load(file).Root.Element("Diagram").Elements("Feature"));
            }
        }

        [Fact]
        public void DeletingADiagramClassWithDiagramsOrADataSourceInUseIsRefused()
        {
            using (EditorSession session = Open(dataset =>
            {
                Build(dataset);
                dataset.CreateSchematicDiagram("Feeder 1", dataset.GetSchematicDiagramClass("Feeders"), dataset.DefaultSchematicDataSource, "someone");
                // Two GetDirectoryName calls go up from the dataset file to its folder's parent;
                // for a FilePath of d\f\x this gives d\other.gdb, outside the dataset's folder.
                string other = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(dataset.FilePath)), "other.gdb");
                // Stations now uses the data source Other, which puts that data source in use.
                dataset.GetSchematicElementClass("Stations").SchematicDataSource = dataset.CreateSchematicDataSource("Other", other);
            }))
            {
                Select(session, "Network", "Feeders");
                // The No answer belongs to the first refusal message, about Feeders having a
                // diagram.
                Click(session, "menuItem_Edit_Delete", DialogResult.No);
                Select(session, "Network", Resources.item_DataSource_plural, "Other");
                // The second message, refusing to delete the data source in use, is expected to
                // name Other.
                Click(session, "menuItem_DataSource_Delete", DialogResult.OK);
                Assert.Equal(2, session.Answered.Count);
                Assert.Contains("Other", session.Answered[1]);

                SchematicDatasetClass saved = SaveAndRead(session);
                Assert.NotNull(saved.GetSchematicDiagramClass("Feeders"));
                Assert.NotNull(saved.GetSchematicDataSource("Other"));
            }
        }

        [Fact]
        public void DeletingAClassWithChildrenAsksWhatToDelete()
        {
            using (EditorSession session = Open(dataset =>
            {
                // Makes three parent and child pairs, A1 under A, B1 under B and C1 under C; in
                // each pair the child is created first, as C# evaluates the assignment's left side
                // before its right.
                foreach (string name in new[] { "A", "B", "C" })
                    dataset.CreateSchematicElementClass(name + "1", esriSchematicElementType.esriSchematicNodeType).Parent =
                        dataset.CreateSchematicElementClass(name, esriSchematicElementType.esriSchematicNodeType);
            }))
            {
                ISchematicElementClassContainer classes = (ISchematicElementClassContainer)session.Loader.SchematicDataset;
                string folder = Resources.item_UnassociatedElementClass_plural;
                Select(session, "Network", folder, "A");
                // Cancel keeps A and its child.
                Click(session, "menuItem_Edit_Delete", DialogResult.Cancel);
                Assert.NotNull(classes.GetSchematicElementClass("A"));
                Select(session, "Network", folder, "B");
                // No deletes B alone; B1 remains and, as checked after saving, loses its parent.
                Click(session, "menuItem_Edit_Delete", DialogResult.No);
                Assert.Null(classes.GetSchematicElementClass("B"));
                Select(session, "Network", folder, "C");
                // Yes deletes C together with its child C1.
                Click(session, "menuItem_Edit_Delete", DialogResult.Yes);
                // One question was asked per deletion.
                Assert.Equal(3, session.Answered.Count);

                SchematicDatasetClass saved = SaveAndRead(session);
                Assert.Null(saved.GetSchematicElementClass("C1"));
                Assert.Null(saved.GetSchematicElementClass("B1").Parent);
                Assert.Equal("A", saved.GetSchematicElementClass("A1").Parent.Name);
            }
        }
    }
}
