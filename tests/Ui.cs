/*
 * Runs each test on its own STA thread that creates FormMain. A WinForms timer on that thread
 * answers dialogs while a click's ShowDialog blocks the test code. Failures from the test or from
 * an answer are rethrown on the caller's thread. The assembly attribute serialises tests because
 * they share the data folder and the process's open forms.
 */
using System.Runtime.ExceptionServices;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sozoku37.Tests;

// Drives FormMain on a UI thread, clicking tools by key; each modal dialog gets the next queued
// answer (else Cancel, and all must be used); Dialogs records its title (a message: its id).
public class Ui
{
    public static readonly Action<Form> OK = f => f.DialogResult = DialogResult.OK, Cancel = f => f.DialogResult = DialogResult.Cancel;
    public readonly List<string> Dialogs = new();
    public FormMain Main;
    private readonly Queue<Action<Form>> answers = new();
    /// <summary>
    /// Holds dialogs already answered but still visible, so no tick records or answers one twice;
    /// hidden ones are dropped so a reopened dialog is handled again.
    /// </summary>
    private readonly HashSet<Form> answered = new();
    private Exception error;

    public static void Run(Action<Ui> test)
    {
        // Each test starts with no data folder.
        if (Directory.Exists(FormOptionSetting.DataFolder)) Directory.Delete(FormOptionSetting.DataFolder, true);
        Ui ui = new();
        Thread thread = new(() =>
        {
            System.Windows.Forms.Timer timer = new() { Interval = 50, Enabled = true };
            timer.Tick += (s, e) => ui.Tick();
            try { ui.Main = new FormMain(); ui.Main.Show(); test(ui); Assert.Empty(ui.answers); }
            catch (Exception ex) { ui.error = ex; }
            timer.Stop();
            // Forms left open, dialogs included, are disposed before the thread ends.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        // Capture keeps the original stack trace when rethrowing.
        if (ui.error != null) ExceptionDispatchInfo.Capture(ui.error).Throw();
    }

    public void Answer(params Action<Form>[] answers_) => Array.ForEach(answers_, answers.Enqueue);

    private void Tick()
    {
        answered.RemoveWhere(f => !f.Visible);
        // The last visible modal form in OpenForms is taken as the topmost dialog.
        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
        if (top == null || !answered.Add(top)) return;
        // For example, 相続税・贈与税 [SOZOKI001] is recorded as SOZOKI001, while a title without a
        // bracket is kept whole.
        Dialogs.Add(top.Text.Split('[').Last().TrimEnd(']'));
        Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : Cancel;
        // BeginInvoke runs the answer after this tick returns, so an answer that opens a nested
        // dialog leaves the timer free to answer it. A throwing answer keeps the first error and
        // cancels the dialog, so the test does not hang.
        top.BeginInvoke((Action)(() =>
        {
            try { answer(top); }
            catch (Exception ex) { error = error ?? ex; Cancel(top); }
        }));
    }

    public void Click(string key)
    {
        Item(key).PerformClick();
        Application.DoEvents();
    }

    /// <summary>
    /// Searches menu and toolbar items, dropdowns included, for exactly one item whose Name is the
    /// key.
    /// </summary>
    public ToolStripItem Item(string key) => Items(Main.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>())).Single(i => i.Name == key);

    private static IEnumerable<ToolStripItem> Items(IEnumerable<ToolStripItem> items) =>
        items.SelectMany(i => new[] { i }.Concat(Items((i as ToolStripMenuItem)?.DropDownItems.Cast<ToolStripItem>() ?? new ToolStripItem[0])));

    public DataRowView Current => (DataRowView)((FormMDIBase)Main.ActiveMdiChild).BindingSource.Current;

    // The open case's data, with its KIHON form active
    public DataSet Data()
    {
        Click("KIHON");
        return (DataSet)((FormMDIBase)Main.ActiveMdiChild).BindingSource.DataSource;
    }

    // Gift rows A, B and C in the open case, its 贈与税 form active
    public FormMDIBase Gifts()
    {
        DataTable gifts = Data().Tables["KZYUZO1"];
        foreach (string name in new[] { "A", "B", "C" })
            gifts.Rows.Add(false, name, 100m);
        Click("KZYUZO");
        return (FormMDIBase)Main.ActiveMdiChild;
    }

    public static void Key(Control control, Keys key)
    {
        // The key code travels as WParam, and PreProcessMessage runs the control's command-key
        // handling as for a typed key.
        Message m = Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
        control.PreProcessMessage(ref m);
        Application.DoEvents();
    }

    public static void Press(Control form, string text) => All(form).OfType<Button>().First(b => b.Text == text).PerformClick();

    public static T Find<T>(Control parent) => All(parent).OfType<T>().First();

    /// <summary>
    /// Depth-first order: each child comes before its own descendants, and they come before its
    /// later siblings.
    /// </summary>
    private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    /// <summary>
    /// Types the path into the second ComboBox and presses the second Button, counted in that
    /// order.
    /// </summary>
    public static Action<Form> FileDialog(string path) => f => { All(f).OfType<ComboBox>().ElementAt(1).Text = path; All(f).OfType<Button>().ElementAt(1).PerformClick(); };

    // Answers a FormSearch: selects row (or checks the rows), then OK
    public static Action<Form> Pick(int row, params int[] check) => f =>
    {
        DataGridView grid = ((FormSearch)f).DataList.Grid;
        grid.CurrentCell = grid.Rows[row].Cells[0];
        // For example, Pick(0, 0, 2) makes row 0 current and ticks 選択 in rows 0 and 2.
        foreach (int r in check) grid.Rows[r].Cells["選択"].Value = true;
        OK(f);
    };

    public static void SaveCase(string file, Action<DB> fill, string folder = null)
    {
        DB db = new();
        fill(db);
        Directory.CreateDirectory(folder = folder ?? FormOptionSetting.DataFolder);
        db.WriteXml(Path.Combine(folder, file + ".xml"));
    }

    public static DataRow Kihon(string file, string folder = null)
    {
        DataSet ds = new();
        // Path.Combine returns file unchanged when it is already a full path, such as one from
        // Directory.GetFiles.
        ds.ReadXml(Path.Combine(folder ?? FormOptionSetting.DataFolder, file));
        return ds.Tables["KIHON"].Rows[0];
    }
}
