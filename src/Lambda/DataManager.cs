/*
 * Owns the DataSet of the open case and tracks unsaved changes to it. It also reads, edits and
 * writes other case files without disturbing that DataSet. SetT installs a DataSet and hooks its
 * row events to Modified, and every write to Modified raises ModifiedChanged; Open and Save clear
 * the flag. Single values are addressed as "table_column" through DataItem, which works on row 0
 * of a table.
 */
namespace Hand.Fendevio.Lambda.DataManager;

// 案件データ（1案件 = データフォルダの <id>.xml）
public class LambdaDataManager
{
    private bool modified;
    private string fileName;

    public LambdaDataManager(DataSet first_, MessageManager messageManKobetu_)
    {
        MessageManKobetu = messageManKobetu_;
        SetT(first_, null);
    }

    public event EventHandler ModifiedChanged;
    public DataSet T { get; private set; }
    public OldTSetVersionUpType OldTSetVersionUpType;
    public MessageManager MessageManKobetu { get; }
    // 情報演算で開いたときの再計算
    public Action Recalculation;

    public bool Modified
    {
        get => modified;
        set { modified = value; ModifiedChanged?.Invoke(this, EventArgs.Empty); }
    }

    // "表_列"：表の1行目の値
    public DataItem this[string name_] => new DataItem(T.Tables[name_.Remove(name_.IndexOf('_'))], name_.Substring(name_.IndexOf('_') + 1));

    public void New() => SetT(Create(), null);

    public void Open(string file_)
    {
        SetT(Load(file_), file_);
        // Only the 情報演算 upgrade type calls Recalculation, which must then be set. It runs after
        // SetT, so it works on the case just loaded.
        if (OldTSetVersionUpType == OldTSetVersionUpType.情報演算)
            Recalculation();
        // Cleared afterwards so values written by the recalculation do not count as user changes.
        Modified = false;
    }

    public void Save()
    {
        // A case that has never been saved gets a new name in the data folder on its first save
        // and keeps that name afterwards.
        fileName = fileName ?? NewFileName(FormOptionSetting.DataFolder);
        Save(T, fileName);
        Modified = false;
    }

    public DataSet Load(string file_)
    {
        DataSet ds = Create();
        // Clear removes the KIHON row the constructor adds, so ReadXml adds no second row to it.
        // AcceptChanges then marks every loaded row unchanged.
        ds.Clear();
        ds.ReadXml(file_);
        ds.AcceptChanges();
        return ds;
    }

    public void Edit(string file_, Action<DataSet> edit_, string saveAs_)
    {
        // Works on a separate DataSet with no Modified hooks, so T and its flag are untouched.
        // saveAs_ may name the same file.
        DataSet ds = Load(file_);
        edit_(ds);
        Save(ds, saveAs_);
    }

    public static void Save(DataSet ds_, string file_)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file_));
        ds_.WriteXml(file_);
    }

    public static string NewFileName(string folder_)
    {
        string file;
        // Tries the date followed by 001, 002 and so on until a name is free. With …001.xml and
        // …002.xml present, it returns …003.xml.
        for (int n = 1; File.Exists(file = Path.Combine(folder_, DateTime.Now.ToString("yyyyMMdd") + n.ToString("000") + ".xml")); n++) { }
        return file;
    }

    public DataTable CaseList(string folder_)
    {
        DataTable list = new();
        list.Columns.Add("ファイル");
        list.Columns.Add("氏名");
        list.Columns.Add("ステータス");
        // A missing folder gives an empty list. Files are read in name order, and each is fully
        // loaded just to read KIHON row 0.
        foreach (string file in Directory.Exists(folder_) ? Directory.GetFiles(folder_, "*.xml").OrderBy(f => f) : Enumerable.Empty<string>())
        {
            DataRow kihon = Load(file).Tables["KIHON"].Rows[0];
            list.Rows.Add(Path.GetFileName(file), kihon["氏名"], kihon["ステータス"]);
        }
        return list;
    }

    /// <summary>
    /// New DataSets take T's runtime type, so a DB case produces DB instances with the full schema.
    /// </summary>
    private DataSet Create() => (DataSet)Activator.CreateInstance(T.GetType());

    private void SetT(DataSet t_, string file_)
    {
        T = t_;
        fileName = file_;
        foreach (DataTable table in t_.Tables)
        {
            // Any added, changed or deleted row marks the case modified.
            table.RowChanged += (s, e) => Modified = true;
            table.RowDeleted += (s, e) => Modified = true;
        }
        Modified = false;
    }
}

// 表の1行目の列の値（空は0）
public class DataItem
{
    private readonly DataTable table;
    private readonly string column;

    public DataItem(DataTable table_, string column_)
    {
        table = table_;
        column = column_;
    }

    public decimal C
    {
        // A missing row or DBNull reads as 0, and a bool flag converts to 0 or 1.
        get => table.Rows.Count == 0 || table.Rows[0][column] is DBNull ? 0 : Convert.ToDecimal(table.Rows[0][column]);
        set
        {
            // Writing to an empty table first adds a row with default values.
            if (table.Rows.Count == 0)
                table.Rows.Add();
            table.Rows[0][column] = value;
        }
    }
}
