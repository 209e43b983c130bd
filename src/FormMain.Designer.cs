using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinToolbars;

namespace Hand.Fendevio.Sozok37
{
    public partial class FormMain
    {
        // メニューとツール（キー:表示名）
        private static readonly string[][] menuList =
        {
            new[] { "ファイル", "新規作成", "開く", "保存", "データ変換", "修正申告データ作成", "バックアップ", "リストア", "削除", "ステータス変更", "税理士基本情報一括変更" },
            new[] { "帳票", "KIHON:基本情報", "KZYUZO:贈与税", "S11F21:小規模宅地等", "S11F10", "S11F20", "S11F30", "HHZ000:補助台帳" },
            new[] { "印刷", "白紙印刷", "OCR印刷（相続税）", "OCR印刷（贈与税）", "遺産分割協議書印刷", "印刷プレビュー", "印字設定" },
            new[] { "データ", "M最初:最初", "M前へ:前へ", "M次へ:次へ", "M最後:最後", "Mデータ一覧:データ一覧", "Mデータ受入:データ受入(&T)", "Mテキスト出力:テキスト出力(&X)" },
            new[] { "表示", "タブ表示" },
            new[] { "ツール", "設定", "デバッグ画面", "RowDataMonitor", "ＤＢデータ作成", "SystemInfo" },
            new[] { "ヘルプ", "目次", "バージョン情報" },
        };

        private bool throughToolClick;
        private bool isTyohyoShowing;
        private bool isItiranClick;
        private bool isDataSelecting;
        private FormDebug.FormDebug IsFormDebug = new FormDebug.FormDebug();

        public FormMain()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Text = "相続税・贈与税申告 Sozoku37";
            this.Size = new System.Drawing.Size(1024, 720);
            foreach (string[] menu in menuList)
            {
                PopupMenuTool popup = (PopupMenuTool)this.ultraToolbarsManager1.Add(new PopupMenuTool(menu[0]), menu[0], this.ultraToolbarsManager1.Menu);
                foreach (string tool in menu.Skip(1))
                {
                    this.AddTool(tool, popup.DropDown);
                }
            }
            // ツールバーはデータメニューの T 版
            foreach (string tool in menuList[3].Skip(1))
            {
                this.AddTool("T" + tool.Substring(1), this.ultraToolbarsManager1.Toolbar);
            }
            this.AddTool("MYNUM:マイナンバー", null);
            this.ultraToolbarsManager1.ToolClick += this.ultraToolbarsManager1_ToolClick;
            this.ultraToolbarsManager1.BeforeToolDropdown += this.ultraToolbarsManager1_BeforeToolDropdown;
            this._dataManager.Recalculation = this.RecalculationProc;
            this.MenuEnableSet();
        }

        private void AddTool(string tool_, ToolStrip place_)
        {
            string[] item = tool_.Split(':');
            ToolBase tool = item[0] == "タブ表示" ? new StateButtonTool(item[0]) : (ToolBase)new ButtonTool(item[0]);
            this.ultraToolbarsManager1.Add(tool, item[item.Length - 1], place_);
        }

        protected override DataSet CreateData()
        {
            return new DB();
        }

        protected override bool IsTyohyo(string key)
        {
            return menuList[1].Any(t => t.Split(':')[0] == key);
        }

        protected override Form CreateTyohyo(string key_)
        {
            return key_ == "HHZ000" ? new Table_HHZ000(this._dataManager) : new FormMDIBase(this._dataManager, key_ == "KZYUZO" ? "KZYUZO1" : key_);
        }

        // F8：データ一覧、F9：プレビュー
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F8)
            {
                this.Itiran_Show();
                return true;
            }
            if (keyData == Keys.F9 && this.ActiveMdiChild != null)
            {
                this.FormMain_buttonPrintPreview(this, System.EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void ShowKihonJohoTable()
        {
            this.ShowTyohyo("KIHON");
        }

        private void ShowMessageAfterSave()
        {
            this.messageManagerKobetu.MessageShow("SOZOKI001");
        }

        private void RecalculationProc()
        {
            CalculateCommon.Calculate(this._dataManager);
            this.RedrawMDIChildren();
        }

        /// <summary>
        /// 現在行の移動とデータ一覧からの選択
        /// </summary>
        private void SozokDataListEdit(FormMDIBase mdi_, SozokCommonCls.SOZOKEditType type_)
        {
            BindingSource bindingSource = mdi_.BindingSource;
            switch (type_)
            {
                case SozokCommonCls.SOZOKEditType.最初:
                    bindingSource.MoveFirst();
                    break;
                case SozokCommonCls.SOZOKEditType.前へ:
                    bindingSource.MovePrevious();
                    break;
                case SozokCommonCls.SOZOKEditType.次へ:
                    bindingSource.MoveNext();
                    break;
                case SozokCommonCls.SOZOKEditType.最後:
                    bindingSource.MoveLast();
                    break;
                case SozokCommonCls.SOZOKEditType.データ一覧:
                    using (FormSearch formSearch = new FormSearch())
                    {
                        formSearch.Text = "データ一覧 - " + mdi_.Text;
                        formSearch.DataList.SetData(((DataView)bindingSource.List).ToTable(), false);
                        if (formSearch.ShowDialog(this) == DialogResult.OK && formSearch.DataList.SelectedIndex >= 0)
                        {
                            bindingSource.Position = formSearch.DataList.SelectedIndex;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 帳票の表をタブ区切りのテキストへ出力、またはテキストの行を受け入れます
        /// </summary>
        private void SozokDataSelectEdit(FormMDIBase mdi_, SozokCommonCls.SOZOKEditType type_)
        {
            DataTable table = ((DataView)mdi_.BindingSource.List).Table;
            if (type_ == SozokCommonCls.SOZOKEditType.テキスト出力)
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "テキスト (*.txt)|*.txt", FileName = table.TableName + ".txt" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        File.WriteAllLines(dialog.FileName, new[] { string.Join("\t", table.Columns.Cast<DataColumn>()) }
                            .Concat(table.Select().Select(r => string.Join("\t", r.ItemArray))));
                    }
                }
            }
            else if (type_ == SozokCommonCls.SOZOKEditType.データ受入)
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = "テキスト (*.txt)|*.txt" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // 1行目は列名
                        foreach (string line in File.ReadAllLines(dialog.FileName).Skip(1))
                        {
                            table.Rows.Add(line.Split('\t').Select(v => v == "" ? (object)System.DBNull.Value : v).ToArray());
                        }
                    }
                }
            }
        }
    }
}
