using System;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.DialogOptionSetting
{
    // 設定（ユーザーのアプリケーションデータの Sozoku37/Option.txt）
    public class FormOptionSetting : Form
    {
        private static readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sozoku37");
        private static readonly string file = Path.Combine(folder, "Option.txt");
        private static readonly string[] labels = { "データフォルダ", "前年度データフォルダ", "バックアップフォルダ", "税理士名" };
        private static string[] values;
        private readonly TextBox[] boxes = labels.Select(l => new TextBox()).ToArray();

        public FormOptionSetting()
        {
            Text = "設定";
            DialogLayout.Rows(this, labels.Zip(boxes, (l, b) => new object[] { l, b }).SelectMany(o => o).ToArray());
            DialogLayout.Buttons(this);
            for (int i = 0; i < labels.Length; i++)
                boxes[i].Text = Values[i];
        }

        private static string[] Values => values ?? (values = File.Exists(file) ? File.ReadAllLines(file) : new[] { "Data", "Zen", "Backup" }.Select(f => Path.Combine(folder, f)).Concat(new[] { "" }).ToArray());
        public static string DataFolder => Values[0];
        public static string ZenDataFolder => Values[1];
        public static string BackupFolder => Values[2];
        public static string ZeirishiName => Values[3];

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK)
                return;
            values = boxes.Select(b => b.Text).ToArray();
            Directory.CreateDirectory(folder);
            File.WriteAllLines(file, values);
        }
    }
}

namespace Hand.Fendevio.InjiSetteiCtrl
{
    // 印字設定：税ごとに税理士名を印字するか（案件の KIHON）
    public class DialogInjiSettei : Form
    {
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
        private readonly DataRow kihon;

        public DialogInjiSettei(LambdaDataManager dataManager_)
        {
            Text = "印字設定";
            kihon = dataManager_.T.Tables["KIHON"].Rows[0];
            foreach (string tax in new[] { "相続税", "贈与税" })
            {
                tabControl.TabPages.Add(tax, tax);
                tabControl.TabPages[tax].Controls.Add(new CheckBox { Text = "税理士名を印字する", AutoSize = true, Left = 12, Top = 12, Checked = true.Equals(kihon["印字" + tax]) });
            }
            Controls.Add(tabControl);
            DialogLayout.Buttons(this);
            ClientSize = new System.Drawing.Size(360, 160);
        }

        public string DefaultTab { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            tabControl.SelectedTab = tabControl.TabPages[DefaultTab];
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            foreach (TabPage page in tabControl.TabPages)
                if (DialogResult == DialogResult.OK)
                    kihon["印字" + page.Name] = ((CheckBox)page.Controls[0]).Checked;
        }
    }
}

namespace Hand.Fendevio
{
    // 印刷プレビュー（印刷・印字設定ボタン付き）
    public class PrintPreviewDialog : Form
    {
        public delegate bool EventHandlerButtonClick(object sender, string id_);

        public PrintPreviewDialog(PrintDocument document_, string id_, bool option2_, EventHandlerButtonClick option2Click_)
        {
            PrintPreviewControl preview = new PrintPreviewControl { Dock = DockStyle.Fill, Document = document_, Zoom = 1 };
            Button buttonPrint = new Button { Text = "印刷", AutoSize = true }, buttonOption2 = new Button { Text = "印字設定", AutoSize = true, Enabled = option2_ };
            buttonPrint.Click += (s, e) => document_.Print();
            // 印字設定で OK なら描き直す
            buttonOption2.Click += (s, e) =>
            {
                if (option2Click_ != null && option2Click_(this, id_))
                    preview.InvalidatePreview();
            };
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            bar.Controls.AddRange(new Control[] { buttonPrint, buttonOption2 });
            Controls.Add(preview);
            Controls.Add(bar);
            Text = "印刷プレビュー - " + id_;
            WindowState = FormWindowState.Maximized;
        }
    }
}
