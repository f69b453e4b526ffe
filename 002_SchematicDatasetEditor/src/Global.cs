using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Schematic;

namespace SchematicDatasetEditor
{
    /// <summary>
    /// Helpers shared by the whole editor: enum descriptions and object creation by class identifier.
    /// </summary>
    internal static class Global
    {
        /// <summary>
        /// Returns the text of the [Description] attribute of an enum value, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            return attribute != null ? attribute.Description : value.ToString();
        }

        /// <summary>
        /// Creates the object registered under a class identifier (with or without braces).
        /// </summary>
        public static object CreateObjectFromClassID(string classID)
        {
            return ClassRegistry.Create(classID);
        }

        /// <summary>
        /// Creates the object registered under the class identifier that a UID holds.
        /// </summary>
        public static object CreateObjectFromClassID(UID classID)
        {
            return classID == null ? null : CreateObjectFromClassID(((IUID)classID).Value.ToString());
        }
    }

    /// <summary>
    /// The predefined (system) columns of the schematic tables.
    /// </summary>
    internal static class PredefinedNames
    {
        /// <summary>
        /// Returns the predefined column names of the table of a diagram class or of an element class of its type.
        /// </summary>
        public static IList<string> GetPredefinedTableNames(ISchematicObjectClass objectClass)
        {
            List<string> names = new List<string>();
            if (objectClass is ISchematicDiagramClass)
            {
                AddNames(names, typeof(DCTableNames_Common));
                return names;
            }

            AddNames(names, typeof(ECTableNames_Common));
            ISchematicElementClass elementClass = objectClass as ISchematicElementClass;
            if (elementClass == null) return names;
            switch (elementClass.SchematicElementType)
            {
                case esriSchematicElementType.esriSchematicNodeType:
                    AddNames(names, typeof(ECTableNames_Node));
                    break;
                case esriSchematicElementType.esriSchematicLinkType:
                    AddNames(names, typeof(ECTableNames_Link));
                    break;
                case esriSchematicElementType.esriSchematicNodeOnLinkType:
                    AddNames(names, typeof(ECTableNames_NodeOnLink));
                    break;
                case esriSchematicElementType.esriSchematicSubLinkType:
                    AddNames(names, typeof(ECTableNames_Link));
                    AddNames(names, typeof(ECTableNames_SubLink));
                    break;
            }
            return names;
        }

        private static void AddNames(List<string> names, Type tableNames)
        {
            foreach (Enum value in Enum.GetValues(tableNames))
            {
                string name = value.GetDescription();
                if (!names.Contains(name)) names.Add(name);
            }
        }
    }

    /// <summary>
    /// Image keys of the catalog items shown in the image lists.
    /// </summary>
    internal static class DatasetCatalogItem
    {
        /// <summary>
        /// Returns the image key of an item sub type; the image lists name their images after the sub types.
        /// </summary>
        public static string GetItemImageName(ItemSubType itemSubType)
        {
            return itemSubType.ToString();
        }
    }
}
