/*
 * Opens the schematic dataset behind a catalog item and makes it the current one. It returns null
 * and keeps the previous dataset when the user declines or the lock status refuses. The new
 * dataset, name and read-only flag are set before the release checks and the lock request, and are
 * rolled back on cancel. Only after success is the change-event handler moved from the old dataset
 * to the new one, the old dataset's lock released, and the Project View reloaded.
 */
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Schematic;
using System;
using System.Windows.Forms;

namespace SchematicDatasetEditor
{
  public partial class DatasetLoader
  {
    private ISchematicDataset OpenSchematicDatasetFromGxObject(IGxObject gxObject)
    {
      // Cleared on entry so a cancel from an earlier call doesn't carry over. A null item returns
      // null without touching the current dataset.
      _isCanceled = false;
      if (gxObject == null) return null;

      IGxDataset gxDataset = gxObject as IGxDataset;
      ISchematicDataset schematicDataset = (gxDataset != null) ? gxDataset.Dataset as ISchematicDataset : null;
      // An item that doesn't hold a schematic dataset throws with its name.
      if (schematicDataset == null)
        throw new System.SystemException(_resUtils.ReplaceMacros(Properties.Resources.error_UnableToFindSchematicDataset,
                                                                 new string[] { gxObject.Name }));

      // Saved so a cancel can restore the dataset that was open before.
      ISchematicDataset previousDataset = _schematicDataset;
      string previousFullName = _schematicDatasetFullName;
      bool previousIsReadOnly = _isReadOnly;

      _schematicDataset = schematicDataset;
      _schematicDatasetFullName = gxObject.FullName;
      _isReadOnly = false;

      // The splash screen is closed before a message box about an earlier release can appear.
      if (!IsCurrentRelease && (SplashScreen != null) && SplashScreen.Visible) SplashScreen.Close();
      if (IsVersionPriorTo10)
      {
        // a dataset of a very early release can't be opened
        MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.message_IsVeryEarlierVersion, new string[] { SchematicDatasetName }),
                        Properties.Resources.message_IsEarlierVersion_Title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        _isCanceled = true;
      }
      else if (!IsCurrentRelease &&
               MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.message_IsEarlierVersion, new string[] { SchematicDatasetName }),
                               Properties.Resources.message_IsEarlierVersion_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
      {
        // saving a dataset of an earlier release upgrades it: the user didn't want to go on
        _isCanceled = true;
      }
      else
      {
        // An editable lock or a read-only request goes on; any other status cancels.
        switch (AcquireDatasetLock())
        {
          case AcquireDatasetLockReturnStatus.IsLockedAndEditable:
            break;
          case AcquireDatasetLockReturnStatus.RequestReadOnly:
            _isReadOnly = true;
            break;
          default:
            _isCanceled = true;
            break;
        }
      }

      if (_isCanceled)
      {
        // keep the dataset that was open before
        _schematicDataset = previousDataset;
        _schematicDatasetFullName = previousFullName;
        _isReadOnly = previousIsReadOnly;
        return null;
      }

      // The handler is removed from the old dataset so its change events stop reaching this
      // loader.
      if (previousDataset != null)
      {
        ((ISchematicDatasetEvents_Event)previousDataset).OnChangeDataset -= SchematicDataset_OnChangeDataset;
        // The old lock is cleared only when the old dataset was opened editable and is not the
        // same dataset being reopened.
        if (!previousIsReadOnly && previousDataset != _schematicDataset) ((ISchematicDatasetLock)previousDataset).CurrentLock = null;
      }
      ((ISchematicDatasetEvents_Event)_schematicDataset).OnChangeDataset += SchematicDataset_OnChangeDataset;

      LoadProjectView();
      return _schematicDataset;
    }
  }
}
