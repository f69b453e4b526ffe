// Stand-in for the GIS host's catalog dialogs (namespace ESRI.ArcGIS.CatalogUI): the
// browse dialog is a plain file chooser; the chosen files are resolved by the catalog.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;

namespace ESRI.ArcGIS.CatalogUI
{
  public interface IGxDialog
  {
    string Title { set; }
    string ButtonCaption { set; }
    bool AllowMultiSelect { set; }
    IGxObjectFilter ObjectFilter { set; }
    bool DoModalOpen(int hParent, out IEnumGxObject Selection);
  }

  public class GxDialogClass : IGxDialog, IGxObjectFilterCollection
  {
    private readonly List<IGxObjectFilter> _filters = new List<IGxObjectFilter>();
    private string _title;
    private bool _allowMultiSelect;

    public string Title { set { _title = value; } }
    /// <summary>
    /// The caption is ignored here, whereas the real dialog shows it on its open button.
    /// </summary>
    public string ButtonCaption { set { } }
    public bool AllowMultiSelect { set { _allowMultiSelect = value; } }
    public IGxObjectFilter ObjectFilter { set { _filters.Clear(); if (value != null) _filters.Add(value); } }

    public void AddFilter(IGxObjectFilter Filter, bool IsDefault)
    {
      if (Filter == null) return;
      if (IsDefault) _filters.Insert(0, Filter); else _filters.Add(Filter);
    }

    /// <summary>
    /// Unlike the real catalog browser, this stub shows a standard file dialog, ignores hParent,
    /// and drops chosen files that no resolver recognizes.
    /// </summary>
    public bool DoModalOpen(int hParent, out IEnumGxObject Selection)
    {
      Selection = null;
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.Title = _title;
        dialog.Multiselect = _allowMultiSelect;
        List<string> filters = new List<string>();
        foreach (IGxObjectFilter filter in _filters)
        {
          GxObjectFilter fileFilter = filter as GxObjectFilter;
          string pattern = (fileFilter != null) ? fileFilter.Pattern : "*.*";
          filters.Add(filter.Description + " (" + pattern + ")|" + pattern);
        }
        dialog.Filter = (filters.Count > 0) ? string.Join("|", filters.ToArray()) : "All files (*.*)|*.*";
        if (dialog.ShowDialog() != DialogResult.OK) return false;

        EnumGxObject chosen = new EnumGxObject();
        foreach (string fileName in dialog.FileNames)
        {
          IGxObject gxObject = GxCatalogClass.Resolve(fileName);
          if (gxObject != null) chosen.Add(gxObject);
        }
        Selection = chosen;
        return true;
      }
    }
  }
}
