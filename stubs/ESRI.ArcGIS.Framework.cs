// Stand-in for the GIS host's framework library (namespace ESRI.ArcGIS.Framework):
// only the types and members the code calls. Host dialogs are plain.
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
  public interface IComPropertySheet
  {
    void AddCategoryID(UID CategoryID);
    string Title { set; }
    bool HideApplyButton { set; }
    bool HideHelpButton { set; }
    bool EditProperties(ISet Objects, int hParentWnd);
    bool CanEdit(ISet Objects);
  }

  // A plain property sheet: a PropertyGrid over the first object of the set.
  // An object with no public property to edit cannot be edited (false).
  public class ComPropertySheetClass : IComPropertySheet
  {
    private string _title;

    public void AddCategoryID(UID CategoryID) { }
    public string Title { set { _title = value; } }
    public bool HideApplyButton { set { } }
    public bool HideHelpButton { set { } }

    public bool CanEdit(ISet Objects)
    {
      object target = First(Objects);
      return (target != null) && (System.ComponentModel.TypeDescriptor.GetProperties(target).Count > 0);
    }

    public bool EditProperties(ISet Objects, int hParentWnd)
    {
      if (!CanEdit(Objects)) return false;
      using (Form form = new Form())
      using (PropertyGrid grid = new PropertyGrid())
      using (Button ok = new Button())
      {
        form.Text = _title;
        grid.Dock = DockStyle.Fill;
        grid.SelectedObject = First(Objects);
        ok.Text = "OK";
        ok.Dock = DockStyle.Bottom;
        ok.DialogResult = DialogResult.OK;
        form.Controls.Add(grid);
        form.Controls.Add(ok);
        form.AcceptButton = ok;
        return form.ShowDialog() == DialogResult.OK;
      }
    }

    private static object First(ISet objects)
    {
      if (objects == null) return null;
      objects.Reset();
      return objects.Next();
    }
  }

  // The progress dialog: it keeps its message and shows no window.
  public class ProgressDialogFactoryClass : IProgressDialogFactory
  {
    public IProgressDialog Create(ITrackCancel TrackCancel, int hWnd)
    {
      return new ProgressDialog();
    }

    private class ProgressDialog : IProgressDialog
    {
      public string Message { get; set; }
      public void Show() { }
      public void Hide() { }
      public void HideDialog() { }
    }
  }
}
