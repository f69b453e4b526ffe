using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.Schematic;
using SchematicDatasetEditor.Dialogs;

namespace SchematicDatasetEditor.Tests
{
    /// <summary>
    /// Test helper: a geodatabase folder with a schematic dataset, and the editor's main window created as
    /// Program.Main does it, just behind the licence check.
    /// </summary>
    internal sealed class EditorSession : IDisposable
    {
        public readonly string GeodatabasePath;
        public readonly string DatasetPath;
        public SchematicDatasetEditorDialog Dialog;
        public readonly List<string> Answered = new List<string>();

        /// <summary>A copy of the README's example geodatabase (002_SchematicDatasetEditor/example/net.gdb).</summary>
        public static EditorSession FromExample()
        {
            return new EditorSession(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../002_SchematicDatasetEditor/example/net.gdb"));
        }

        public EditorSession(Action<SchematicDatasetClass> build = null, string example = null)
        {
            GeodatabasePath = Path.Combine(Path.GetTempPath(), "sde-tests", Guid.NewGuid().ToString("N"), "net.gdb");
            Directory.CreateDirectory(GeodatabasePath);
            DatasetPath = Path.Combine(GeodatabasePath, "Network");
            if (example != null)
            {
                foreach (string file in Directory.GetFiles(example))
                    File.Copy(file, Path.Combine(GeodatabasePath, Path.GetFileName(file)));
                return;
            }
            SchematicDatasetClass dataset = SchematicDatasetClass.Create(GeodatabasePath, "Network");
            if (build != null)
            {
                build(dataset);
                dataset.Save(ESRI.ArcGIS.esriSystem.esriArcGISVersion.esriArcGISVersionCurrent, true);
            }
        }

        /// <summary>Shows the main window and opens the dataset by its path, as the command line does.</summary>
        public EditorSession Open(params DialogResult[] answers)
        {
            // each test starts from the default settings; under Mono, Reset only works once a value has been read
            GC.KeepAlive(Properties.Settings.Default.ShowProjectTree);
            Properties.Settings.Default.Reset();
            Application.EnableVisualStyles();
            Dialog = new SchematicDatasetEditorDialog(new SplashScreen());
            // the test runner's own command line is taken for a dataset path: its error message is answered
            Answer(() => { Dialog.Show(); Application.DoEvents(); }, DialogResult.OK);
            Answered.Clear();
            Answer(() =>
            {
                Loader.OpenSchematicDatasetFromGxPath(DatasetPath);
                Call("AfterLoadingDataset");
            }, answers);
            Application.DoEvents();
            return this;
        }

        public DatasetLoader Loader { get { return Get<DatasetLoader>("_datasetLoader"); } }

        public T Get<T>(string field)
        {
            return (T)typeof(SchematicDatasetEditorDialog).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Dialog);
        }

        public object Call(string method, params object[] args)
        {
            return Call(Dialog, method, args);
        }

        public static object Call(object target, string method, params object[] args)
        {
            foreach (MethodInfo info in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (info.Name == method && info.GetParameters().Length == args.Length)
                    return info.Invoke(target, args);
            throw new MissingMethodException(target.GetType().Name, method);
        }

        /// <summary>
        /// Runs an action; each modal dialog that opens meanwhile is closed with the next answer (Cancel when none is left),
        /// and its caption and text are added to Answered.
        /// </summary>
        public void Answer(Action action, params DialogResult[] answers)
        {
            Queue<DialogResult> queue = new Queue<DialogResult>(answers);
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (!form.Modal || !form.Visible || form.DialogResult != DialogResult.None) continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Answered.Add(form.Text + "|" + (text != null ? text.GetValue(form) : TextOf(form)));
                    form.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.Cancel;
                    break;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        private static string TextOf(Control control)
        {
            string text = control is Label || control is TextBoxBase ? control.Text : string.Empty;
            foreach (Control child in control.Controls) text += TextOf(child);
            return text;
        }

        /// <summary>The tree node whose path of texts, from the dataset node, is given.</summary>
        public TreeNode Node(params string[] path)
        {
            TreeNodeCollection nodes = Dialog.projectTreeView.Nodes;
            TreeNode node = null;
            foreach (string text in path)
            {
                node = null;
                foreach (TreeNode child in nodes)
                    if (child.Text == text) node = child;
                if (node == null) return null;
                node.Expand();
                nodes = node.Nodes;
            }
            return node;
        }

        public void Dispose()
        {
            if (Dialog != null)
            {
                Answer(() => Dialog.Close(), DialogResult.No);
                Dialog.Dispose();
                Application.DoEvents();
            }
            try { Directory.Delete(Path.GetDirectoryName(GeodatabasePath), true); } catch (IOException) { }
        }
    }
}
