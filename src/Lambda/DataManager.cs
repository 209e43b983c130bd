using System;
using System.Data;
using System.IO;
using System.Linq;

namespace Hand.Fendevio.Lambda.DataManager
{
    /// <summary>
    /// 案件データの管理（1案件 = データフォルダの &lt;id&gt;.xml）
    /// </summary>
    public class LambdaDataManager
    {
        private readonly Func<DataSet> create;
        private bool modified;

        public LambdaDataManager(DataSet first_, MessageManager messageManKobetu_)
        {
            Type type = first_.GetType();
            this.create = () => (DataSet)Activator.CreateInstance(type);
            this.MessageManKobetu = messageManKobetu_;
            this.SetT(first_, null);
        }

        public event EventHandler ModifiedChanged;
        public DataSet T { get; private set; }
        public string FileName { get; private set; }
        public OldTSetVersionUpType OldTSetVersionUpType { get; set; }
        public MessageManager MessageManKobetu { get; private set; }

        /// <summary>
        /// 情報演算で開いたときの再計算
        /// </summary>
        public Action Recalculation { get; set; }

        public bool Modified
        {
            get { return this.modified; }
            set { this.modified = value; this.ModifiedChanged?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// "表_列"：表の1行目の値
        /// </summary>
        public DataItem this[string name_]
        {
            get
            {
                int i = name_.IndexOf('_');
                return new DataItem(this.T.Tables[name_.Substring(0, i)], name_.Substring(i + 1));
            }
        }

        public void New()
        {
            this.SetT(this.create(), null);
        }

        public void Open(string file_)
        {
            this.SetT(this.Load(file_), file_);
            if (this.OldTSetVersionUpType == OldTSetVersionUpType.情報演算)
            {
                this.Recalculation();
            }
            this.Modified = false;
        }

        public void Save()
        {
            this.FileName = this.FileName ?? NewFileName(DialogOptionSetting.FormOptionSetting.DataFolder);
            Save(this.T, this.FileName);
            this.Modified = false;
        }

        public DataSet Load(string file_)
        {
            DataSet ds = this.create();
            ds.Clear();
            ds.ReadXml(file_);
            ds.AcceptChanges();
            return ds;
        }

        public static void Save(DataSet ds_, string file_)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file_));
            ds_.WriteXml(file_);
        }

        public static string NewFileName(string folder_)
        {
            string file;
            for (int n = 1; File.Exists(file = Path.Combine(folder_, DateTime.Now.ToString("yyyyMMdd") + n.ToString("000") + ".xml")); n++) { }
            return file;
        }

        /// <summary>
        /// フォルダの案件の一覧（ファイル、氏名、ステータス、更新日時）
        /// </summary>
        public DataTable CaseList(string folder_)
        {
            DataTable list = new DataTable();
            list.Columns.Add("ファイル");
            list.Columns.Add("氏名");
            list.Columns.Add("ステータス");
            list.Columns.Add("更新日時", typeof(DateTime));
            if (Directory.Exists(folder_))
            {
                foreach (string file in Directory.GetFiles(folder_, "*.xml").OrderBy(f => f))
                {
                    DataRow kihon = this.Load(file).Tables["KIHON"].Rows[0];
                    list.Rows.Add(Path.GetFileName(file), kihon["氏名"], kihon["ステータス"], File.GetLastWriteTime(file));
                }
            }
            return list;
        }

        private void SetT(DataSet t_, string file_)
        {
            this.T = t_;
            this.FileName = file_;
            foreach (DataTable table in t_.Tables)
            {
                table.RowChanged += (s, e) => this.Modified = true;
                table.RowDeleted += (s, e) => this.Modified = true;
            }
            this.Modified = false;
        }
    }

    /// <summary>
    /// 表の1行目の列の値（空は0）
    /// </summary>
    public class DataItem
    {
        private readonly DataTable table;
        private readonly string column;

        public DataItem(DataTable table_, string column_)
        {
            this.table = table_;
            this.column = column_;
        }

        public decimal C
        {
            get { return this.table.Rows.Count == 0 || this.table.Rows[0][this.column] is DBNull ? 0 : Convert.ToDecimal(this.table.Rows[0][this.column]); }
            set
            {
                if (this.table.Rows.Count == 0)
                {
                    this.table.Rows.Add();
                }
                this.table.Rows[0][this.column] = value;
            }
        }
    }
}
