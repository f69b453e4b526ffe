/*
 * Stand-in for SchematicUILib.dll, the host's native dialogs that the editor
 * imports (SchematicUtilities.cs: CanEditAlgorithmProperties,
 * EditAlgorithmProperties; SchematicDatasetEditorDialog.cs: ImportLayersDialog).
 * Built as libSchematicUILib.so and mapped by the dllmap in src/App.config.
 * Mono passes the [MarshalAs(UnmanagedType.Interface)] objects as pointers.
 * The host dialogs are plain: there is nothing to edit or import here, so each
 * answers false (BOOL 0) and changes nothing.
 */

/* CanEditAlgorithmProperties(algorithm): no property page for any algorithm. */
int CanEditAlgorithmProperties(void *algorithm)
{
    return 0;
}

/* EditAlgorithmProperties(algorithm, title, hWnd): nothing edited. */
int EditAlgorithmProperties(void *algorithm, void *title, void *hWnd)
{
    return 0;
}

/* ImportLayersDialog(hWnd, diagramClass): there are no map layers to import. */
int ImportLayersDialog(void *hWnd, void *diagramClass)
{
    return 0;
}
