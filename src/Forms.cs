using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.Sozok37
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }
    }

    /// <summary>
    /// 補助台帳：タブごとの台帳
    /// </summary>
    public class Table_HHZ000 : FormMDIBase
    {
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Top, Height = 24 };

        public Table_HHZ000(LambdaDataManager dataManager_) : base(dataManager_, DB.補助台帳[0])
        {
            foreach (string table in DB.補助台帳)
            {
                this.tabControl.TabPages.Add(table, DB.名称[table]);
            }
            this.tabControl.SelectedIndexChanged += (s, e) => this.BindingSource.DataMember = DB.補助台帳[this.IsSelectTab];
            this.Controls.Add(this.tabControl);
        }

        public int IsSelectTab
        {
            get { return this.tabControl.SelectedIndex; }
        }
    }

    /// <summary>
    /// 帳票の現在行の列の値
    /// </summary>
    public class RowDebugForm : Form
    {
        private readonly ListBox listBox = new ListBox { Dock = DockStyle.Fill };
        private readonly BindingSource bindingSource;

        public RowDebugForm(FormMain formMain_)
        {
            this.Text = "RowDataMonitor - " + formMain_.ActiveMdiChild.Text;
            this.bindingSource = ((FormMDIBase)formMain_.ActiveMdiChild).BindingSource;
            this.bindingSource.CurrentItemChanged += this.ShowRow;
            this.Controls.Add(this.listBox);
            this.ShowRow(null, null);
        }

        private void ShowRow(object sender, EventArgs e)
        {
            this.listBox.Items.Clear();
            DataRowView row = this.bindingSource.Current as DataRowView;
            if (row != null)
            {
                foreach (DataColumn column in row.Row.Table.Columns)
                {
                    this.listBox.Items.Add(column.ColumnName + " = " + row[column.ColumnName]);
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.bindingSource.CurrentItemChanged -= this.ShowRow;
            base.OnFormClosed(e);
        }
    }

    /// <summary>
    /// バージョン情報
    /// </summary>
    public class FormVersionInfo : Form
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill, Padding = new Padding(12) };

        public FormVersionInfo(LambdaDataManager dataManager_)
        {
            this.Text = "バージョン情報";
            this.Controls.Add(this.label);
            DialogLayout.Buttons(this);
            this.ClientSize = new Size(400, 240);
        }

        public LicenseDataManager LicenseDataManager { get; set; }

        public static string ProgramVersion { get { return Version(typeof(FormMain)); } }
        public static string LambdaDLLVersion { get { return Version(typeof(FormMainBase)); } }
        public static string PrintDLLVersion { get { return Version(typeof(PrintSozoku)); } }
        public static string DenshiMasterDLLVersion { get { return Version(typeof(DB)); } }
        public static string FendevioCommonDLLVersion { get { return Version(typeof(MessageManager)); } }

        private static string Version(Type type_)
        {
            return type_.Assembly.GetName().Version.ToString();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.label.Text = "相続税・贈与税申告 Sozoku37\n\nSozoku37.exe " + ProgramVersion + "\nLambda " + LambdaDLLVersion + "\nPrint " + PrintDLLVersion +
                    "\nDenshiMaster " + DenshiMasterDLLVersion + "\nFendevioCommon " + FendevioCommonDLLVersion +
                "\n\n使用者：" + (this.LicenseDataManager.UserName ?? "未登録");
        }
    }
}

namespace Hand.Fendevio.Sozok37.FormDebug
{
    /// <summary>
    /// デバッグ画面：イベントのログ
    /// </summary>
    public class FormDebug : Form
    {
        private readonly ListBox listBox = new ListBox { Dock = DockStyle.Fill };

        public FormDebug()
        {
            this.Text = "デバッグ画面";
            this.Controls.Add(this.listBox);
        }

        public void EventLogAdd(string text_)
        {
            this.listBox.Items.Add(DateTime.Now.ToString("HH:mm:ss ") + text_);
        }
    }
}
