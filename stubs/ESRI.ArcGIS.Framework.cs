// Stand-in for the GIS host's framework library (namespace ESRI.ArcGIS.Framework):
// only the types and members the code calls. Host dialogs are plain.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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

  // A plain property sheet: a PropertyGrid over the first object of the set; Cancel puts
  // the values back. An object with no public property to edit cannot be edited (false).
  public class ComPropertySheetClass : IComPropertySheet
  {
    private string _title;

    public void AddCategoryID(UID CategoryID) { }
    public string Title { set { _title = value; } }
    public bool HideApplyButton { set { } }
    public bool HideHelpButton { set { } }

    public bool CanEdit(ISet Objects)
    {
      return Editable(First(Objects)).Count > 0;
    }

    private static List<PropertyDescriptor> Editable(object target)
    {
      List<PropertyDescriptor> editable = new List<PropertyDescriptor>();
      if (target != null)
        foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(target, new Attribute[] { BrowsableAttribute.Yes }))
          if (!p.IsReadOnly) editable.Add(p);
      return editable;
    }

    public bool EditProperties(ISet Objects, int hParentWnd)
    {
      object target = First(Objects);
      List<PropertyDescriptor> editable = Editable(target);
      if (editable.Count == 0) return false;
      List<object> values = editable.Select(p => p.GetValue(target)).ToList();
      using (Form form = new Form())
      using (PropertyGrid grid = new PropertyGrid())
      using (Button ok = new Button())
      using (Button cancel = new Button())
      {
        form.Text = _title;
        grid.Dock = DockStyle.Fill;
        grid.SelectedObject = target;
        ok.Text = "OK";
        ok.Dock = DockStyle.Bottom;
        ok.DialogResult = DialogResult.OK;
        cancel.Text = "Cancel";
        cancel.Dock = DockStyle.Bottom;
        cancel.DialogResult = DialogResult.Cancel;
        form.Controls.Add(grid);
        form.Controls.Add(ok);
        form.Controls.Add(cancel);
        form.AcceptButton = ok;
        form.CancelButton = cancel;
        if (form.ShowDialog() == DialogResult.OK) return true;
        for (int i = 0; i < editable.Count; i++) editable[i].SetValue(target, values[i]);
        return false;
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

// Used by the map-center add-in: the host application it receives as its hook.
namespace ESRI.ArcGIS.Framework
{
  public interface IApplication
  {
    object Document { get; }
    int hWnd { get; }
  }
}
