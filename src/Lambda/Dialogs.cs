/*
 * Builds the shared dialogs used to choose and manage case files. DialogLayout lays out rows of a
 * label and a control, plus the OK/Cancel bar. UserControlDataList shows a read-only table with an
 * optional 選択 check column. FormSearch and its subclasses list the cases in a folder through
 * LambdaDataManager.CaseList and return the selected or checked paths. DialogPropertyEdit edits a
 * case's name and status. FormBackup copies checked cases between the data and backup folders and
 * logs each copy, and FormBackupLog shows that log.
 */
using System.Drawing;

namespace Hand.Fendevio.Lambda;

/// <summary>
/// FormConvert uses this value to choose its source folder.
/// </summary>
public enum ConvertType { 変換, 修正 }

public static class DialogLayout
{
    // 項目名、コントロール…
    public static void Rows(Form form_, params object[] items_)
    {
        // items_ must alternate a caption string and a Control, so its length is even. The
        // two-column panel puts each pair on one row.
        TableLayoutPanel table = new() { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
        for (int i = 0; i < items_.Length; i += 2)
        {
            table.Controls.Add(new Label { Text = (string)items_[i], AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add((Control)items_[i + 1]);
            ((Control)items_[i + 1]).Width = 320;
        }
        form_.Controls.Add(table);
        // The height grows by 16 per item, which is 32 per row: two rows (four items) give 4×16+60
        // = 124.
        form_.ClientSize = new Size(480, items_.Length * 16 + 60);
    }

    // 下に OK・キャンセルと追加のボタン
    public static void Buttons(Form form_, params Control[] buttons_)
    {
        Button ok = new() { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
        Button cancel = new() { Text = "キャンセル", DialogResult = DialogResult.Cancel, AutoSize = true };
        FlowLayoutPanel panel = new() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
        // RightToLeft flow puts the first control at the right. Cancel therefore sits rightmost,
        // OK to its left, and extra buttons further left in the order given.
        panel.Controls.AddRange(new Control[] { cancel, ok }.Concat(buttons_).ToArray());
        form_.Controls.Add(panel);
        // Enter presses OK and Escape presses Cancel; each button's DialogResult closes a modal
        // dialog with that result.
        form_.AcceptButton = ok;
        form_.CancelButton = cancel;
        form_.StartPosition = FormStartPosition.CenterParent;
    }
}

// データの一覧（チェックボックス付きにもなる）
public class UserControlDataList : UserControl
{
    public readonly DataGridView Grid = new() { Dock = DockStyle.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };

    public UserControlDataList()
    {
        // Committing on every dirty change pushes a check-box click into the table at once, so
        // CheckedRows sees it without the cell losing focus.
        Grid.CurrentCellDirtyStateChanged += (s, e) => Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        Controls.Add(Grid);
    }

    public DataTable Table { get; private set; }
    /// <summary>
    /// Returns -1 when the grid has no current row, and callers test for this before indexing.
    /// </summary>
    public int SelectedIndex => Grid.CurrentRow?.Index ?? -1;
    /// <summary>
    /// Expects the 選択 column that SetData adds when checkUse_ is true. A value of DBNull or false
    /// counts as unchecked.
    /// </summary>
    public IEnumerable<DataRowView> CheckedRows => Table.DefaultView.Cast<DataRowView>().Where(r => true.Equals(r["選択"]));

    public void SetData(DataTable table_, bool checkUse_)
    {
        // Existing columns are locked before 選択 is added, so the check column is the only editable
        // one.
        foreach (DataColumn column in table_.Columns)
            column.ReadOnly = true;
        if (checkUse_)
            table_.Columns.Add(new DataColumn("選択", typeof(bool)) { DefaultValue = false });
        Grid.DataSource = Table = table_;
    }
}

// フォルダの案件から選ぶ
public class FormSearch : Form
{
    public readonly UserControlDataList DataList = new() { Dock = DockStyle.Fill };
    public LambdaDataManager DataManager;
    public DialogPropertyEdit PropertyEdit;
    /// <summary>
    /// The default is the data folder as read when the form is created; callers and subclasses may
    /// replace it before showing the form.
    /// </summary>
    public string Folder = FormOptionSetting.DataFolder;
    public bool CheckUse;
    private readonly Button buttonProperty = new() { Text = "プロパティ", AutoSize = true };

    public FormSearch()
    {
        Size = new Size(640, 400);
        buttonProperty.Click += (s, e) =>
        {
            if (EditProperty(SelectedFile))
                LoadList();
        };
        Controls.Add(DataList);
        DialogLayout.Buttons(this, buttonProperty);
    }

    /// <summary>
    /// The index is taken in the DefaultView the grid displays. The path joins Folder with the file
    /// name stored by CaseList.
    /// </summary>
    public string SelectedFile => DataList.SelectedIndex < 0 ? null : PathOf(DataList.Table.DefaultView[DataList.SelectedIndex]);
    public string[] CheckedFiles => DataList.CheckedRows.Select(PathOf).ToArray();

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // The property button shows only when a DialogPropertyEdit was given, and the list loads
        // only when DataManager is set.
        buttonProperty.Visible = PropertyEdit != null;
        if (DataManager != null)
            LoadList();
    }

    public bool EditProperty(string file_)
    {
        // With no selection this returns false without showing the editor. Otherwise the file is
        // loaded apart from the open case.
        DataSet ds = file_ == null ? null : DataManager.Load(file_);
        if (ds == null || !PropertyEdit.Edit(ds.Tables["KIHON"].Rows[0]))
            return false;
        // The file is written back in place only after the user confirms the edit.
        LambdaDataManager.Save(ds, file_);
        return true;
    }

    private void LoadList() => DataList.SetData(DataManager.CaseList(Folder), CheckUse);

    private string PathOf(DataRowView row_) => Path.Combine(Folder, (string)row_["ファイル"]);
}

public class FormOpen : FormSearch { }

public class FormDelete : FormSearch
{
    /// <summary>
    /// Deleting works on checked rows, so the check column is turned on.
    /// </summary>
    public FormDelete() { Text = "削除"; CheckUse = true; }
}

public class FormStatusEdit : FormSearch
{
    public FormStatusEdit() { Text = "ステータス変更"; }
}

// 変換は前年度の、修正は今年のデータフォルダから
public class FormConvert : FormSearch
{
    public FormConvert(ConvertType type_)
    {
        CheckUse = true;
        // 変換 lists cases from the previous-year folder, and 修正 lists them from the current data
        // folder.
        Folder = type_ == ConvertType.変換 ? FormOptionSetting.ZenDataFolder : FormOptionSetting.DataFolder;
    }
}

public class DialogPropertyEdit : Form
{
    private readonly TextBox textName = new();
    private readonly ComboBox comboStatus = new() { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "作成中", "確定" } };

    public DialogPropertyEdit()
    {
        Text = "プロパティ";
        DialogLayout.Rows(this, "氏名", textName, "ステータス", comboStatus);
        DialogLayout.Buttons(this);
    }

    public bool Edit(DataRow kihon_)
    {
        textName.Text = kihon_["氏名"].ToString();
        comboStatus.Text = kihon_["ステータス"].ToString();
        // Fields are copied into the row only on OK; cancelling leaves kihon_ unchanged.
        if (ShowDialog() != DialogResult.OK)
            return false;
        kihon_["氏名"] = textName.Text;
        kihon_["ステータス"] = comboStatus.Text;
        return true;
    }
}

// バックアップ（データ → バックアップフォルダ）とリストア
public class FormBackup : Form
{
    public FormSearch SearchForm;
    public FormBackupLog BackupLogForm;
    private readonly MessageManager messageManager;
    private readonly bool isBackup;
    private readonly string from, to;
    private readonly Label labelCount = new() { Text = "0 件" };
    private string[] files = new string[0];

    public FormBackup(LambdaDataManager dataManager_, MessageManager messageManager_, bool isBackup_)
    {
        messageManager = messageManager_;
        isBackup = isBackup_;
        // The direction is fixed at construction: a backup copies data to the backup folder, and a
        // restore copies back.
        from = isBackup_ ? FormOptionSetting.DataFolder : FormOptionSetting.BackupFolder;
        to = isBackup_ ? FormOptionSetting.BackupFolder : FormOptionSetting.DataFolder;
        Button buttonSelect = new() { Text = "選択", AutoSize = true }, buttonLog = new Button { Text = "ログ", AutoSize = true };
        buttonSelect.Click += (s, e) =>
        {
            // SearchForm must be assigned before the button is used. It is set here to list from
            // and to allow checking.
            SearchForm.Folder = from;
            SearchForm.CheckUse = true;
            SearchForm.DataManager = dataManager_;
            if (SearchForm.ShowDialog(this) == DialogResult.OK)
                labelCount.Text = (files = SearchForm.CheckedFiles).Length + " 件";
        };
        buttonLog.Click += (s, e) => BackupLogForm.ShowLog(this, LogFile);
        DialogLayout.Rows(this, "元", new Label { Text = from }, "先", new Label { Text = to }, "データ", labelCount);
        DialogLayout.Buttons(this, buttonSelect, buttonLog);
    }

    /// <summary>
    /// The log is kept in the backup folder for both directions.
    /// </summary>
    private string LogFile => Path.Combine(FormOptionSetting.BackupFolder, "Backup.log");

    // OK：選んだ案件をコピーしてログに書く
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);
        // Nothing is copied or logged on cancel or when no files are checked.
        if (DialogResult != DialogResult.OK || files.Length == 0)
            return;
        Directory.CreateDirectory(to);
        foreach (string file in files)
        {
            // A file of the same name at the destination is overwritten.
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            // Each log line holds a timestamp, the form's title and the source path, separated by
            // tabs.
            File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss\t") + Text + "\t" + file + Environment.NewLine);
        }
        messageManager.MessageShow(isBackup ? "LAMBDA003" : "LAMBDA004");
    }
}

public class FormBackupLog : Form
{
    private readonly TextBox textLog = new() { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

    public FormBackupLog()
    {
        Text = "バックアップログ";
        Size = new Size(640, 400);
        Controls.Add(textLog);
    }

    public void ShowLog(IWin32Window owner_, string file_)
    {
        // A missing log shows as empty text.
        textLog.Text = File.Exists(file_) ? File.ReadAllText(file_) : "";
        ShowDialog(owner_);
    }
}
