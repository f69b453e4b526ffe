/*
 * Declares the constants the editor uses for schematic datasets. The internal enums carry their
 * real value in a Description attribute, either a braced GUID string for a category or class, or a
 * table column name. The member name is only a key, and the text is read through reflection on the
 * attribute, so renaming a member leaves the stored text unchanged while editing the string
 * changes it. ItemType and ItemSubType have no attributes; ImageComboItem uses them to classify
 * each combo entry.
 */
using System;
using System.ComponentModel;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;

namespace SchematicDatasetEditor
{
    #region -- Catalog Item Class GUIDs --

    // Update the ECATID GUID if the schematic API CategoryID enum.
    internal enum CategoryID
    {
        /// <summary>
        /// One category GUID for each of seven schematic component categories, from algorithms
        /// through rule property pages.
        /// </summary>
        [Description("{9443C4F2-4838-4FAB-999B-AE12ED2FE7D3}")]
        CATID_SchematicAlgorithms,
        [Description("{F1C0AFCB-F506-4F25-91B9-23B9D2A1360A}")]
        CATID_SchematicAlgorithmPages,
        [Description("{8877568E-4C6F-4F54-8035-7C1E0162BC92}")]
        CATID_SchematicBuilderPropertyPages,
        [Description("{E1C4348E-3FCD-4FB6-B80A-875D13259D8F}")]
        CATID_SchematicBuilders,
        [Description("{98DD81D0-2AFD-4246-AC8D-5CCD261C72CF}")]
        CATID_SchematicRelationManagers,
        [Description("{A5005F0F-7FB8-40C1-84D9-22323E1225EE}")]
        CATID_SchematicRules,
        [Description("{AF04CE4A-FF08-43EB-9FB7-4A25452EFA53}")]
        CATID_SchematicRulesPropertyPages,
    }

    // Update the ECBUILDER GUID if the schematic API SchematicBuilderClassID enum.
    internal enum SchematicBuilderClassID
    {
        /// <summary>
        /// Class IDs of the network dataset, standard and XML builders.
        /// </summary>
        [Description("{1B9FA801-24FF-42D7-9F9E-44E9E4648EA9}")]
        CLSID_SchematicNetworkDatasetBuilder,
        [Description("{8ED485A9-8E59-4F29-AE6C-8F4116B4534A}")]
        CLSID_SchematicStandardBuilder,
        [Description("{AEFE83EF-A3A2-4294-8904-7BBFEB8835A2}")]
        CLSID_SchematicXmlBuilder,
    }

    // Update the ECCONNECTOR GUID if the schematic API SchematicConnectionClassID enum.
    internal enum SchematicConnectionClassID
    {
        /// <summary>
        /// Eight connection class IDs, covering ADO and DAO connections and the geodatabase Access,
        /// file, OLE DB and SDE connections.
        /// </summary>
        [Description("{C563E754-5D0B-4043-A721-5DA128784898}")]
        CLSID_SchematicADOConnection,
        [Description("{B29FE932-4F8B-4865-8BA8-A9AD05159171}")]
        CLSID_SchematicADOExtendedConnection,
        [Description("{459A62FA-E9B0-4400-8C47-18B6609CFB32}")]
        CLSID_SchematicDAOConnection,
        [Description("{5A48E08E-2831-4572-8716-F01A28D62B98}")]
        CLSID_SchematicDAOOdbcDirectConnection,
        [Description("{6460E4AD-249C-460C-9B46-34F18AEF6E5F}")]
        CLSID_SchematicGDBAccessConnection,
        [Description("{EC6D7C97-EA29-4FB8-B3A4-852EAD0DBEFC}")]
        CLSID_SchematicGDBFileConnection,
        [Description("{5EA36D8C-9A94-4C1E-BF22-46023826CB3E}")]
        CLSID_SchematicGDBOleDBConnection,
        [Description("{5EE6B33E-81E9-41A0-93E4-1DDF33C85BD0}")]
        CLSID_SchematicGDBSdeConnection,
    }

    // Update the ECOBJTYP GUID if the schematic API SchematicObjectClassID enum.
    internal enum SchematicObjectClassID
    {
        /// <summary>
        /// Only two object classes are listed: the diagram class and the element class.
        /// </summary>
        [Description("{427FC124-52B5-490D-82CD-91CF6B60D7B6}")]
        CLSID_SchematicDiagramClass,
        [Description("{6EE2EF0D-FDDA-47CC-9132-9C782EC96299}")]
        CLSID_SchematicElementClass,
    }

    // Update the ECATTCLS GUID if the schematic API SchematicAttributeClassID enum.
    internal enum SchematicAttributeClassID
    {
        /// <summary>
        /// Eleven attribute class IDs. ItemSubType has the same eleven kinds, from
        /// AttributeAssociatedField to AttributeStatic, in the same order.
        /// </summary>
        [Description("{7DE3A19D-32D0-41CD-B896-37CA3AFBD88A}")]
        CLSID_SchematicAttributeAssociatedField,
        [Description("{3AD9D8B8-0A1D-4F32-ABB5-54B848A46F85}")]
        CLSID_SchematicAttributeConstant,
        [Description("{13F10A91-6468-460D-B6DE-77A21A2AEB0E}")]
        CLSID_SchematicAttributeDynamic,
        [Description("{E1902BB0-6070-4EE2-995A-DB86FAC5EEB0}")]
        CLSID_SchematicAttributeField,
        [Description("{1DE95A2A-B750-446A-8D3A-3C67660E8B59}")]
        CLSID_SchematicAttributeFormatted,
        [Description("{F5379E0E-1081-4CB0-931A-FE9248463E35}")]
        CLSID_SchematicAttributeFunction,
        [Description("{815DA067-4730-4C63-89A3-87BC0E29801F}")]
        CLSID_SchematicAttributeGeometry,
        [Description("{E70BD51A-FCC4-4465-9ABC-BA17602F9E72}")]
        CLSID_SchematicAttributeProperty,
        [Description("{9EB161BE-31BB-43E6-93ED-12BC62E6369D}")]
        CLSID_SchematicAttributeQuery,
        [Description("{DF83E3AD-4448-483C-86C3-1E7E247B5D04}")]
        CLSID_SchematicAttributeScript,
        [Description("{B5BA82E4-3FF0-4BEA-B0D9-F8DF95A60ECA}")]
        CLSID_SchematicAttributeStatic,
    }

    #endregion

    #region -- Schematic Diagram Tables --

    // Update the DCABBREV value if the Schematic Diagram table names change.
    internal enum DCTableNames_Common
    {
        /// <summary>
        /// DIAGRAMCLASSID and ID also appear in ECTableNames_Common, so a column string alone does
        /// not tell which of the two enums it came from.
        /// </summary>
        [Description("CREATIONDATE")]
        SHMF_CREATIONDATE,

        [Description("CREATOR")]
        SHMF_CREATOR,

        [Description("DIAGRAMCLASSID")]
        SHMF_DIAGRAMCLASSID,

        [Description("FOLDERID")]
        SHMF_FOLDERID,

        [Description("ID")]
        SHMF_ID,

        [Description("LASTMODIFICATION")]
        SHMF_LASTMODIFICATION,

        [Description("LASTUPDATE")]
        SHMF_LASTUPDATE,

        [Description("LOCKSTATUS")]
        SHMF_LOCKSTATUS,
        
        [Description("MODIFIEDBY")]
        SHMF_MODIFIEDBY,
        
        [Description("NAME")]
        SHMF_NAME,
        
        [Description("UPDATEDBY")]
        SHMF_UPDATEDBY,
        
        [Description("VERSION")]
        SHMF_VERSION
    }

    // Update the ECABBREV value if the Schematic Element Class table names change.
    internal enum ECTableNames_Common
    {
        [Description("DATASOURCEID")]
        ELTF_DATASOURCEID,

        [Description("DIAGRAMCLASSID")]
        ELTF_DIAGRAMCLASSID,

        /// <summary>
        /// Here the member name and the column text differ: ELTF_DIAGRAMID maps to DIAGRAMOBJECTID,
        /// ELTF_RELATIONID to RELATIONOBJECTID and ELTF_USUBID to USID. Look columns up by their
        /// Description string, not by the member name.
        /// </summary>
        [Description("DIAGRAMOBJECTID")]
        ELTF_DIAGRAMID,

        [Description("ID")]
        ELTF_ID,

        [Description("ISDISPLAYED")]
        ELTF_DISPLAYED,

        [Description("ISINITIAL")]
        ELTF_INITIAL,

        [Description("PROPERTYSET")]
        ELTF_PROPERTYSET,

        [Description("RELATIONCLASSID")]
        ELTF_RELATIONCLASSID,

        [Description("RELATIONOBJECTID")]
        ELTF_RELATIONID,

        [Description("SCHEMATICTID")]
        ELTF_SCHEMATICTID,

        [Description("SHAPE")]
        ELTF_SHAPE,

        [Description("SUBTYPE")]
        ELTF_SUBTYPE,

        [Description("UCID")]
        ELTF_UCID,

        [Description("UPDATESTATUS")]
        ELTF_UPDATESTATUS,

        [Description("UOID")]
        ELTF_UOID,

        [Description("USID")]
        ELTF_USUBID,
    }

    // Update the SLNKF value if the Schematic Element Sub-Links table names change.
    internal enum ECTableNames_SubLink
    {
        /// <summary>
        /// REFERENCELINK also appears in ECTableNames_NodeOnLink.
        /// </summary>
        [Description("REFERENCELINK")]
        SLKF_REFERENCELINK
    }

    // Update the NODF value if the Schematic Element Nodes table names change.
    internal enum ECTableNames_Node
    {
        /// <summary>
        /// Nodes store X and Y as separate columns; ROTATION is also a node-on-link column.
        /// </summary>
        [Description("INITIALX")]
        NODF_INITIALX,

        [Description("INITIALY")]
        NODF_INITIALY,

        [Description("ROTATION")]
        NODF_ROTATION,
    }

    // Update the NODF table if the Schematic Element Nodes on Links table names change.
    internal enum ECTableNames_NodeOnLink
    {
        /// <summary>
        /// For nodes on links the position is the single column INITIALPOSITION instead of an X and
        /// Y pair.
        /// </summary>
        [Description("INITIALPOSITION")]
        NOLF_INITIALPOSITION,

        [Description("REFERENCELINK")]
        NOLF_REFERENCELINK,

        [Description("ROTATION")]
        NOLF_ROTATION
    }

    // Update the LNKF table if the Schematic Element Links table names change.
    internal enum ECTableNames_Link
    {
        [Description("FLOWDIRECTION")]
        LNKF_FLOWDIRECTION,

        /// <summary>
        /// The member names spell out LINKPORT and SCHEMATICTID, while the column strings use the
        /// short forms FROMPORT, FROMTID, TOTID and TOPORT.
        /// </summary>
        [Description("FROMPORT")]
        LNKF_FROMLINKPORT,

        [Description("FROMTID")]
        LNKF_FROMSCHEMATICTID,

        [Description("TOTID")]
        LNKF_TOSCHEMATICTID,

        [Description("TOPORT")]
        LNKF_TOLINKPORT
    }

    #endregion


    /// <summary>
    ///  Schematic Dataset Item Type Enum
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// NotSet is zero, so default(ItemType) reads as NotSet. The later members take 1, 2 and so
        /// on in declaration order, so inserting a member in the middle renumbers every member
        /// after it wherever these values are kept as integers.
        /// </summary>
        NotSet = 0x00,
        SchematicDataset,
        DiagramClass,
        ElementClass,
        Attribute,
        DataSource,
        Server,
        ExternalReference,
        Folder,
    }

    /// <summary>
    ///  Schematic Dataset Item Sub Type Enum
    /// </summary>
    public enum ItemSubType
    {
        /// <summary>
        /// Zero, so default(ItemSubType) reads as NoSubType, which is also what ImageComboItem sets
        /// when it is cleared.
        /// </summary>
        NoSubType = 0x00,

        /// <summary>
        /// Connection states: unknown, open and invalid.
        /// </summary>
        ConnectionStateUnknown,
        ConnectionStateOpen,
        ConnectionStateInvalid,

        /// <summary>
        /// Five element class kinds, kept apart from the attribute kinds that follow.
        /// </summary>
        ElementClassNode,
        ElementClassLink,
        ElementClassDrawing,
        ElementClassNodeOnLink,
        ElementClassSubLink,

        AttributeAssociatedField,
        AttributeConstant,
        AttributeDynamic, 
        AttributeField, 
        AttributeFormatted,
        AttributeFunction, 
        AttributeGeometry, 
        AttributeProperty, 
        AttributeQuery, 
        AttributeScript, 
        AttributeStatic,

        /// <summary>
        /// Three folder kinds, followed by a single geodatabase table subtype.
        /// </summary>
        FolderDataSources, 
        FolderExternalReferences, 
        FolderUnassociatedElementClasses,

        GeodatabaseTable,
    }
}
