/*
 * Provides the MDI main window for the program. It owns the case's LambdaDataManager and the
 * toolbar manager, routes tool clicks, opens one child form per report key, and runs the
 * FormSearch dialogs against the data manager. Derived classes supply the DataSet type, decide
 * which keys are reports and build each report form. Tool enablement is recomputed whenever the
 * active child changes, and the title ends in " *" while the case has unsaved changes.
 */
using Infragistics.Win.UltraWinToolbars;

namespace Hand.Fendevio.Lambda;

// データを開いたときのバージョンアップ処理
public enum OldTSetVersionUpType { 無し, 情報演算 }

/// <summary>
/// Lets a caller set up the data list's columns before a search dialog is shown.
/// </summary>
public delegate void DataListColumnSet(UserControlDataList dataList_, bool checkUse_);

// メイン画面（MDI親）の基本クラス
public class FormMainBase : Form
{
    // 画面に結び付くツール（画面がないときは使えない）
    private static readonly string[] formTools = { "最初", "前へ", "次へ", "最後", "データ一覧", "データ受入", "テキスト出力", "印刷プレビュー", "印字設定" };

    protected LambdaDataManager _dataManager;
    protected MessageManager messageManagerKobetu = new("MessageKobetu.txt");
    protected MessageManager messageManagerLambda = new("MessageLambda.txt");
    protected LicenseDataManager licenseDataManager = new();
    protected UltraToolbarsManager ultraToolbarsManager1;

    public FormMainBase()
    {
        IsMdiContainer = true;
        ultraToolbarsManager1 = new UltraToolbarsManager(this);
        // CreateData is virtual and is called here, so a derived override runs before the derived
        // constructor body.
        _dataManager = new LambdaDataManager(CreateData(), messageManagerKobetu);
        // TrimEnd removes any earlier marker before appending, so asterisks never pile up in the
        // title.
        _dataManager.ModifiedChanged += (s, e) => Text = Text.TrimEnd(' ', '*') + (_dataManager.Modified ? " *" : "");
        MdiChildActivate += (s, e) => MenuEnableSet();
    }

    protected virtual DataSet CreateData() => new DataSet();

    protected virtual bool IsTyohyo(string key_) => false;

    protected virtual Form CreateTyohyo(string key_) => null;

    protected void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
    {
        if (e.Tool.Key == "新規作成")
        {
            // Children are closed first because each one is bound to the DataSet that New
            // replaces.
            CloseMdiChildren();
            _dataManager.New();
        }
        else if (e.Tool.Key == "保存")
            _dataManager.Save();
        else if (IsTyohyo(e.Tool.Key))
            ShowTyohyo(e.Tool.Key);
    }

    // 帳票を開く（開いていればアクティブに）
    protected void ShowTyohyo(string key_)
    {
        // Children are named key + "_1", so the part before the first underscore identifies the
        // report: "S11F10_1" matches key S11F10.
        Form form = MdiChildren.FirstOrDefault(f => f.Name.Split('_')[0] == key_);
        if (form == null)
        {
            form = CreateTyohyo(key_);
            form.Name = key_ + "_1";
            // The caption comes from the tool with the same key, so every report key needs a tool.
            form.Text = ultraToolbarsManager1.Tools[key_].SharedProps.Caption;
            form.MdiParent = this;
            // タブ表示中は最大化して開く
            if (((StateButtonTool)ultraToolbarsManager1.Tools["タブ表示"]).Checked)
                form.WindowState = FormWindowState.Maximized;
            form.Show();
        }
        form.Activate();
    }

    protected bool ultraToolbarsManager1_ToolClick_Check(string key_) => IsNeedCheckProc(ActiveMdiChild);

    // 画面の入力が確定できないときは true
    protected bool IsNeedCheckProc(Form form_)
    {
        // Forms other than FormMDIBase, and commits that succeed, need no check.
        if (!(form_ is FormMDIBase) || ((FormMDIBase)form_).Commit())
            return false;
        messageManagerLambda.MessageShow("LAMBDA001");
        return true;
    }

    protected bool FormOpenShowProc(FormSearch form_, string title_, string helpId_, DialogPropertyEdit propEditor_)
    {
        if (ShowSearch(form_, title_, propEditor_) != DialogResult.OK || form_.SelectedFile == null)
            return false;
        // Closing the children before Open leaves no child bound to the DataSet being replaced.
        CloseMdiChildren();
        _dataManager.Open(form_.SelectedFile);
        return true;
    }

    protected void FormKurikoshiShowProc(FormConvert form_, Action<DataSet> convert_, string title_, string helpId_, DialogPropertyEdit propEditor_)
    {
        if (ShowSearch(form_, title_, propEditor_) == DialogResult.OK)
            foreach (string file in form_.CheckedFiles)
                _dataManager.Edit(file, convert_, LambdaDataManager.NewFileName(FormOptionSetting.DataFolder));
    }

    protected void FormBackUpShowProc(FormBackup form_, string title_)
    {
        form_.Text = title_;
        form_.ShowDialog(this);
    }

    // 削除かステータス変更
    protected void DeleteStatusFormShowProc(FormSearch form_, DialogPropertyEdit propEditor_)
    {
        if (ShowSearch(form_, form_.Text, propEditor_) != DialogResult.OK)
            return;
        // A status change edits the single selected file. Deleting asks once for confirmation and
        // then deletes every checked file.
        if (!(form_ is FormDelete))
            form_.EditProperty(form_.SelectedFile);
        else if (form_.CheckedFiles.Length > 0 && messageManagerLambda.MessageShow("LAMBDA002", MessageBoxButtons.YesNo) == DialogResult.Yes)
            foreach (string file in form_.CheckedFiles)
                File.Delete(file);
    }

    protected void ZeirishiIkkatuProc(FormSearch form_, DataListColumnSet columnSet_)
    {
        form_.CheckUse = true;
        columnSet_(form_.DataList, true);
        if (ShowSearch(form_, "税理士基本情報一括変更", null) == DialogResult.OK)
            foreach (string file in form_.CheckedFiles)
                _dataManager.Edit(file, ds => ds.Tables["KIHON"].Rows[0]["税理士"] = FormOptionSetting.ZeirishiName, file);
    }

    protected void OptionFormShowProc(FormOptionSetting form_) => form_.ShowDialog(this);

    private DialogResult ShowSearch(FormSearch form_, string title_, DialogPropertyEdit propEditor_)
    {
        form_.Text = title_;
        form_.PropertyEdit = propEditor_;
        form_.DataManager = _dataManager;
        return form_.ShowDialog(this);
    }

    /// <summary>
    /// A leading T or M marks the toolbar and menu copies, so "T前へ" and "M前へ" both check "前へ". Form
    /// tools are disabled when no child is active, and all other tools stay enabled.
    /// </summary>
    protected bool GetProcessSelectToolEnable(string key_, string formName_) => formName_ != null || !formTools.Contains(key_.TrimStart('T', 'M'));

    protected void MenuEnableSet()
    {
        foreach (ToolBase tool in ultraToolbarsManager1.Tools)
            tool.SharedProps.Enabled = GetProcessSelectToolEnable(tool.Key, ActiveMdiChild?.Name);
    }

    protected void MdiChildAfterCloseProc() => MenuEnableSet();

    protected void RedrawMDIChildren()
    {
        foreach (FormMDIBase mdi in MdiChildren.OfType<FormMDIBase>())
            mdi.BindingSource.ResetBindings(false);
    }

    protected void SetMenuList(string key_, string caption_) => ultraToolbarsManager1.Tools[key_].SharedProps.Caption = caption_;

    private void CloseMdiChildren()
    {
        foreach (Form form in MdiChildren)
            form.Close();
    }
}

// 帳票の画面（MDI子）：案件の表を一覧で入力する
public class FormMDIBase : Form
{
    public readonly BindingSource BindingSource = new();
    private readonly DataGridView grid = new() { Dock = DockStyle.Fill };

    public FormMDIBase(LambdaDataManager dataManager_, string table_)
    {
        // Binds to the DataSet held at construction. A later New or Open replaces T, which is why
        // children are closed before either.
        BindingSource.DataSource = dataManager_.T;
        BindingSource.DataMember = table_;
        grid.DataSource = BindingSource;
        // Invalid cell input is dropped instead of being raised as an exception.
        grid.DataError += (s, e) => e.ThrowException = false;
        Controls.Add(grid);
    }

    // 入力中の値を確定する（できないときは false）。Mono の DataGridView が作る空の行は除く
    public bool Commit()
    {
        // If a cell cannot end editing, this returns without changing the table.
        if (!grid.EndEdit())
            return false;
        BindingSource.EndEdit();
        // Rows where every value is DBNull or false are deleted; a zero amount is kept because it
        // is not DBNull. ToList fixes the set first so the list is not changed while it is being
        // enumerated.
        foreach (DataRowView row in BindingSource.List.Cast<DataRowView>().Where(r => r.Row.ItemArray.All(v => v is DBNull || false.Equals(v))).ToList())
            row.Delete();
        return true;
    }
}
