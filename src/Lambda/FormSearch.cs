using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.DialogOptionSetting;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.Lambda
{
    public enum ConvertType { 変換, 修正 }

    /// <summary>
    /// ダイアログの配置（項目と OK・キャンセル）
    /// </summary>
    public static class DialogLayout
    {
        // 項目名、コントロール、項目名、コントロール…
        public static void Rows(Form form_, params object[] items_)
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            for (int i = 0; i < items_.Length; i += 2)
            {
                table.Controls.Add(new Label { Text = (string)items_[i], AutoSize = true, Anchor = AnchorStyles.Left });
                ((Control)items_[i + 1]).Width = 320;
                table.Controls.Add((Control)items_[i + 1]);
            }
            form_.Controls.Add(table);
            form_.ClientSize = new Size(480, items_.Length * 16 + 60);
        }

        // 下に OK・キャンセルと追加のボタン
        public static void Buttons(Form form_, params Control[] buttons_)
        {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            Button cancel = new Button { Text = "キャンセル", DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            panel.Controls.Add(cancel);
            panel.Controls.Add(ok);
            panel.Controls.AddRange(buttons_);
            form_.Controls.Add(panel);
            form_.AcceptButton = ok;
            form_.CancelButton = cancel;
            form_.StartPosition = FormStartPosition.CenterParent;
            form_.MinimizeBox = form_.MaximizeBox = form_.ShowInTaskbar = false;
        }
    }

    /// <summary>
    /// データの一覧（チェックボックス付きにもできる）
    /// </summary>
    public class UserControlDataList : UserControl
    {
        public readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };

        public UserControlDataList()
        {
            this.Grid.CurrentCellDirtyStateChanged += (s, e) => this.Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            this.Controls.Add(this.Grid);
        }

        public DataTable Table { get; private set; }

        public void SetData(DataTable table_, bool checkUse_)
        {
            foreach (DataColumn column in table_.Columns)
            {
                column.ReadOnly = true;
            }
            if (checkUse_)
            {
                table_.Columns.Add(new DataColumn("選択", typeof(bool)) { DefaultValue = false });
                table_.Columns["選択"].SetOrdinal(0);
            }
            this.Table = table_;
            this.Grid.DataSource = table_;
        }

        public int SelectedIndex
        {
            get { return this.Grid.CurrentRow == null ? -1 : this.Grid.CurrentRow.Index; }
        }

        public IEnumerable<DataRowView> CheckedRows
        {
            get { return this.Table.DefaultView.Cast<DataRowView>().Where(r => true.Equals(r["選択"])); }
        }
    }

    /// <summary>
    /// 案件の検索（フォルダの案件の一覧から選ぶ）
    /// </summary>
    public class FormSearch : Form
    {
        public readonly UserControlDataList DataList = new UserControlDataList { Dock = DockStyle.Fill };
        public LambdaDataManager DataManager;
        public DialogPropertyEdit PropertyEdit;
        public string Folder = FormOptionSetting.DataFolder;
        public bool CheckUse;
        private readonly Button buttonProperty = new Button { Text = "プロパティ", AutoSize = true };

        public FormSearch()
        {
            this.Size = new Size(640, 400);
            this.buttonProperty.Click += (s, e) =>
            {
                if (this.SelectedFile != null && this.EditProperty(this.SelectedFile))
                {
                    this.LoadList();
                }
            };
            this.Controls.Add(this.DataList);
            DialogLayout.Buttons(this, this.buttonProperty);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            this.buttonProperty.Visible = this.PropertyEdit != null;
            if (this.DataManager != null)
            {
                this.LoadList();
            }
        }

        public string SelectedFile
        {
            get { return this.DataList.SelectedIndex < 0 ? null : this.PathOf(this.DataList.Table.DefaultView[this.DataList.SelectedIndex]); }
        }

        public string[] CheckedFiles
        {
            get { return this.DataList.CheckedRows.Select(this.PathOf).ToArray(); }
        }

        /// <summary>
        /// 案件の氏名・ステータスを編集して保存します
        /// </summary>
        public bool EditProperty(string file_)
        {
            DataSet ds = this.DataManager.Load(file_);
            if (!this.PropertyEdit.Edit(ds.Tables["KIHON"].Rows[0]))
            {
                return false;
            }
            LambdaDataManager.Save(ds, file_);
            return true;
        }

        private void LoadList()
        {
            this.DataList.SetData(this.DataManager.CaseList(this.Folder), this.CheckUse);
        }

        private string PathOf(DataRowView row_)
        {
            return Path.Combine(this.Folder, (string)row_["ファイル"]);
        }
    }

    public class FormOpen : FormSearch { }

    public class FormDelete : FormSearch
    {
        public FormDelete() { this.Text = "削除"; this.CheckUse = true; }
    }

    public class FormStatusEdit : FormSearch
    {
        public FormStatusEdit() { this.Text = "ステータス変更"; }
    }

    /// <summary>
    /// 変換：前年度データフォルダ、修正：データフォルダの案件から選ぶ
    /// </summary>
    public class FormConvert : FormSearch
    {
        public FormConvert(ConvertType type_)
        {
            this.CheckUse = true;
            this.Folder = type_ == ConvertType.変換 ? FormOptionSetting.ZenDataFolder : FormOptionSetting.DataFolder;
        }
    }

    /// <summary>
    /// 案件の氏名とステータスの編集
    /// </summary>
    public class DialogPropertyEdit : Form
    {
        private readonly TextBox textName = new TextBox();
        private readonly ComboBox comboStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "作成中", "確定" } };

        public DialogPropertyEdit()
        {
            this.Text = "プロパティ";
            DialogLayout.Rows(this, "氏名", this.textName, "ステータス", this.comboStatus);
            DialogLayout.Buttons(this);
        }

        public bool Edit(DataRow kihon_)
        {
            this.textName.Text = kihon_["氏名"].ToString();
            this.comboStatus.Text = kihon_["ステータス"].ToString();
            if (this.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            kihon_["氏名"] = this.textName.Text;
            kihon_["ステータス"] = this.comboStatus.Text;
            return true;
        }
    }
}
