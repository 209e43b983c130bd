using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Hand.Fendevio.DialogOptionSetting;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok37;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sozoku37.Tests
{
    /// <summary>
    /// Drives FormMain through its menus on a UI thread; each modal dialog that opens is handed,
    /// in order, to the next answer queued with Answer (an unexpected one is cancelled).
    /// </summary>
    public class Ui
    {
        public static readonly Action<Form> OK = f => f.DialogResult = DialogResult.OK;
        public static readonly Action<Form> Cancel = f => f.DialogResult = DialogResult.Cancel;
        public readonly List<string> Dialogs = new List<string>();
        public FormMain Main;
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        private readonly HashSet<Form> answered = new HashSet<Form>();
        private Exception error;

        public static void Run(Action<Ui> test)
        {
            if (Directory.Exists(FormOptionSetting.DataFolder))
                Directory.Delete(FormOptionSetting.DataFolder, true);
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                Ui ui = new Ui();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => ui.Tick();
                timer.Start();
                try
                {
                    ui.Main = new FormMain();
                    ui.Main.Show();
                    Application.DoEvents();
                    test(ui);
                }
                catch (Exception ex) { error = ex; }
                error = error ?? ui.error;
                timer.Stop();
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public void Answer(params Action<Form>[] answers_)
        {
            foreach (Action<Form> a in answers_) answers.Enqueue(a);
        }

        private void Tick()
        {
            answered.RemoveWhere(f => !f.Visible);
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (top == null || !answered.Add(top)) return;
            Dialogs.Add(top.Text);
            Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : Cancel;
            top.BeginInvoke((Action)(() =>
            {
                try { answer(top); }
                catch (Exception ex) { error = error ?? ex; Cancel(top); }
            }));
        }

        /// <summary>Clicks a menu command, or with toolbar a toolbar button, by its caption.</summary>
        public void Click(string caption, bool toolbar = false)
        {
            ToolStrip strip = toolbar ? Main.Controls.OfType<ToolStrip>().First(t => !(t is MenuStrip)) : Main.MainMenuStrip;
            ToolStripItem item = Items(strip.Items).First(i => i.Text == caption);
            item.PerformClick();
            Application.DoEvents();
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem i in items)
            {
                yield return i;
                if (i is ToolStripMenuItem)
                    foreach (ToolStripItem c in Items(((ToolStripMenuItem)i).DropDownItems)) yield return c;
            }
        }

        /// <summary>Writes a case file, as the program saves it, into folder (default: the data folder).</summary>
        public static void SaveCase(string file, Action<DB> fill, string folder = null)
        {
            DB db = new DB();
            fill(db);
            Directory.CreateDirectory(folder ?? FormOptionSetting.DataFolder);
            db.WriteXml(Path.Combine(folder ?? FormOptionSetting.DataFolder, file + ".xml"));
        }

        /// <summary>Sends a key press to a control, as the keyboard does.</summary>
        public static void Key(Control control, Keys key)
        {
            Message m = Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            control.PreProcessMessage(ref m);
            Application.DoEvents();
        }

        /// <summary>Clicks the button with this text on a form.</summary>
        public static void Press(Control form, string text)
        {
            All(form).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Answers a Save or Open file dialog with this path.</summary>
        public static Action<Form> FileDialog(string path)
        {
            return f => { All(f).OfType<ComboBox>().ElementAt(1).Text = path; All(f).OfType<Button>().ElementAt(1).PerformClick(); };
        }

        /// <summary>Checks rows of the list in a FormSearch.</summary>
        public static void Check(Form search, params int[] rows)
        {
            foreach (int r in rows) ((FormSearch)search).DataList.Grid.Rows[r].Cells["選択"].Value = true;
        }

        /// <summary>KIHON of a case file.</summary>
        public static DataRow Kihon(string file, string folder = null)
        {
            DB db = new DB();
            db.Clear();
            db.ReadXml(Path.Combine(folder ?? FormOptionSetting.DataFolder, file));
            return db.Tables["KIHON"].Rows[0];
        }

        public static T Find<T>(Control parent) where T : Control
        {
            return All(parent).OfType<T>().FirstOrDefault();
        }
    }
}
