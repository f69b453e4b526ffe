/*
 * Stand-in for SchematicUILib.dll, the host's native dialogs that the editor
 * imports (SchematicUtilities.cs: CanEditAlgorithmProperties,
 * EditAlgorithmProperties; SchematicDatasetEditorDialog.cs: ImportLayersDialog).
 * Built as libSchematicUILib.so and mapped by the dllmap in src/App.config.
 * Mono passes the [MarshalAs(UnmanagedType.Interface)] objects as pointers.
 * The host dialogs are plain: the algorithm dialogs ask the algorithm itself,
 * through its interface pointer, for the stand-in interface
 * ISchematicAlgorithmPropertyPage (stubs/ESRI.ArcGIS.Schematic.cs), whose
 * property sheet answers; the import-layers dialog is the managed one that the
 * stand-in library registers (SetImportLayersDialog).
 */
#include <stddef.h>

/* ISchematicAlgorithmPropertyPage: IUnknown, then CanEditProperties() and
   EditProperties(BSTR title), each answering 1 or 0 */
typedef struct { unsigned int d1; unsigned short d2, d3; unsigned char d4[8]; } IID;
static const IID IID_ISchematicAlgorithmPropertyPage =
    { 0xDE588A1C, 0xED5E, 0x4D56, { 0x87, 0x94, 0x19, 0xCF, 0x37, 0xA9, 0xEF, 0xE4 } };
typedef struct PropertyPageVtbl {
    long (*QueryInterface)(void *self, const IID *iid, void **object);
    unsigned long (*AddRef)(void *self);
    unsigned long (*Release)(void *self);
    int (*CanEditProperties)(void *self);
    int (*EditProperties)(void *self, void *title);
} PropertyPageVtbl;
typedef struct { PropertyPageVtbl *vtbl; } PropertyPage;

/* the algorithm's property page; NULL when it has none */
static PropertyPage *GetPropertyPage(void *algorithm)
{
    void *page = NULL;
    if (algorithm == NULL)
        return NULL;
    if (((PropertyPage *)algorithm)->vtbl->QueryInterface(algorithm, &IID_ISchematicAlgorithmPropertyPage, &page) != 0)
        return NULL;
    return (PropertyPage *)page;
}

/* CanEditAlgorithmProperties(algorithm): true when it has something to edit. */
int CanEditAlgorithmProperties(void *algorithm)
{
    PropertyPage *page = GetPropertyPage(algorithm);
    int result;
    if (page == NULL)
        return 0;
    result = page->vtbl->CanEditProperties(page);
    page->vtbl->Release(page);
    return result;
}

/* EditAlgorithmProperties(algorithm, title, hWnd): true when it was edited
   (OK); the property sheet is not parented to hWnd. */
int EditAlgorithmProperties(void *algorithm, void *title, void *hWnd)
{
    PropertyPage *page = GetPropertyPage(algorithm);
    int result;
    if (page == NULL)
        return 0;
    result = page->vtbl->EditProperties(page, title);
    page->vtbl->Release(page);
    return result;
}

/* the import-layers dialog of the stand-in library; Mono hands the pointer
   of the diagram class back to it as the same object */
typedef int (*import_layers_dialog)(void *hWnd, void *diagramClass);
static import_layers_dialog import_layers;

void SetImportLayersDialog(import_layers_dialog dialog)
{
    import_layers = dialog;
}

/* ImportLayersDialog(hWnd, diagramClass): true when layers were imported. */
int ImportLayersDialog(void *hWnd, void *diagramClass)
{
    return (import_layers != NULL) ? import_layers(hWnd, diagramClass) : 0;
}
