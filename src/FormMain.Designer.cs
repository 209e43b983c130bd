using Infragistics.Win.UltraWinToolbars;
using EditType = Hand.Fendevio.Sozok37.SozokCommonCls.SOZOKEditType;

namespace Hand.Fendevio.Sozok37;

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

    private bool throughToolClick, isTyohyoShowing, isItiranClick, isDataSelecting;
    private FormDebug.FormDebug formDebug = new();

    public FormMain()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        Text = "相続税・贈与税申告 Sozoku37";
        Size = new System.Drawing.Size(1024, 720);
        foreach (string[] menu in menuList)
        {
            ToolStrip dropDown = ((PopupMenuTool)ultraToolbarsManager1.Add(new PopupMenuTool(menu[0]), menu[0], ultraToolbarsManager1.Menu)).DropDown;
            foreach (string tool in menu.Skip(1))
                AddTool(tool, dropDown);
        }
        // ツールバーはデータメニューの T 版
        foreach (string tool in menuList[3].Skip(1))
            AddTool("T" + tool.Substring(1), ultraToolbarsManager1.Toolbar);
        AddTool("MYNUM:マイナンバー", null);
        ultraToolbarsManager1.ToolClick += ultraToolbarsManager1_ToolClick;
        _dataManager.Recalculation = RecalculationProc;
        MenuEnableSet();
    }

    private void AddTool(string tool_, ToolStrip place_)
    {
        string[] item = tool_.Split(':');
        ultraToolbarsManager1.Add(item[0] == "タブ表示" ? new StateButtonTool(item[0]) : (ToolBase)new ButtonTool(item[0]), item.Last(), place_);
    }

    protected override DataSet CreateData() => new DB();

    protected override bool IsTyohyo(string key_) => menuList[1].Any(t => t.Split(':')[0] == key_);

    protected override Form CreateTyohyo(string key_) => key_ == "HHZ000" ? new Table_HHZ000(_dataManager) : new FormMDIBase(_dataManager, DB.TableOf(key_));

    // F8：データ一覧、F9：プレビュー
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == Keys.F8)
            Itiran_Show();
        else if (keyData == Keys.F9 && ActiveMdiChild != null)
            FormMain_buttonPrintPreview(this, null);
        else
            return base.ProcessCmdKey(ref msg, keyData);
        return true;
    }

    private void ShowKihonJohoTable() => ShowTyohyo("KIHON");

    private void ShowMessageAfterSave() => messageManagerKobetu.MessageShow("SOZOKI001");

    private void RecalculationProc()
    {
        CalculateCommon.Calculate(_dataManager);
        RedrawMDIChildren();
    }

    private void SozokDataListEdit(FormMDIBase mdi_, EditType type_)
    {
        BindingSource bindingSource = mdi_.BindingSource;
        if (type_ == EditType.最初)
            bindingSource.MoveFirst();
        else if (type_ == EditType.前へ)
            bindingSource.MovePrevious();
        else if (type_ == EditType.次へ)
            bindingSource.MoveNext();
        else if (type_ == EditType.最後)
            bindingSource.MoveLast();
        else if (type_ == EditType.データ一覧)
            using (FormSearch formSearch = new() { Text = "データ一覧 - " + mdi_.Text })
            {
                formSearch.DataList.SetData(((DataView)bindingSource.List).ToTable(), false);
                if (formSearch.ShowDialog(this) == DialogResult.OK && formSearch.DataList.SelectedIndex >= 0)
                    bindingSource.Position = formSearch.DataList.SelectedIndex;
            }
    }

    // 帳票の表をタブ区切りのテキストに出力、またはその行を受け入れる（1行目は列名）
    private void SozokDataSelectEdit(FormMDIBase mdi_, EditType type_)
    {
        DataTable table = ((DataView)mdi_.BindingSource.List).Table;
        if (type_ == EditType.テキスト出力)
            using (SaveFileDialog dialog = new() { Filter = "テキスト|*.txt", FileName = table.TableName + ".txt" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    File.WriteAllLines(dialog.FileName, new[] { string.Join("\t", table.Columns.Cast<DataColumn>()) }.Concat(table.Select().Select(r => string.Join("\t", r.ItemArray))));
            }
        else if (type_ == EditType.データ受入)
            using (OpenFileDialog dialog = new() { Filter = "テキスト|*.txt" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    foreach (string line in File.ReadAllLines(dialog.FileName).Skip(1))
                        table.Rows.Add(line.Split('\t').Select(v => v == "" ? (object)DBNull.Value : v).ToArray());
            }
    }
}
