using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.DialogOptionSetting
{
    /// <summary>
    /// 設定（ユーザーのアプリケーションデータの Sozoku37/Option.txt）
    /// </summary>
    public class FormOptionSetting : Form
    {
        private static readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sozoku37");
        private static readonly string file = Path.Combine(folder, "Option.txt");
        private static readonly string[] labels = { "データフォルダ", "前年度データフォルダ", "バックアップフォルダ", "税理士名" };
        private static string[] values;
        private readonly TextBox[] boxes = labels.Select(l => new TextBox()).ToArray();

        public FormOptionSetting()
        {
            this.Text = "設定";
            DialogLayout.Rows(this, labels.Zip(this.boxes, (l, b) => new object[] { l, b }).SelectMany(o => o).ToArray());
            DialogLayout.Buttons(this);
            for (int i = 0; i < labels.Length; i++)
            {
                this.boxes[i].Text = Values[i];
            }
        }

        private static string[] Values
        {
            get { return values ?? (values = File.Exists(file) ? File.ReadAllLines(file) : new[] { Path.Combine(folder, "Data"), Path.Combine(folder, "Zen"), Path.Combine(folder, "Backup"), "" }); }
        }

        public static string DataFolder { get { return Values[0]; } }
        public static string ZenDataFolder { get { return Values[1]; } }
        public static string BackupFolder { get { return Values[2]; } }
        public static string ZeirishiName { get { return Values[3]; } }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (this.DialogResult == DialogResult.OK)
            {
                values = this.boxes.Select(b => b.Text).ToArray();
                Directory.CreateDirectory(folder);
                File.WriteAllLines(file, values);
            }
        }
    }
}
