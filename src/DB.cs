
/*
 * Defines the case schema: a DataSet whose tables are declared by short column specs, plus lookups
 * from a form id to its table name and heading. The constructor builds every table and adds the
 * single KIHON row that the rest of the program reads as row 0. The order of DB.補助台帳 is also the
 * tab order of the ledger form.
 */
namespace Hand.Fendevio.Sozok37;

public class DB : DataSet
{
    // 補助台帳（Table_HHZ000 のタブの順）
    public static readonly string[] 補助台帳 = { "HHZ010", "HHZ012", "HHZ020", "HHZ030", "HHZ040", "HHZ050", "HHZ060", "HHZ070", "HHZ080" };

    /// <summary>
    /// Caption uses this map to build headings such as "HHZ010 土地"; ids that are not listed, such
    /// as S11F10, are shown bare.
    /// </summary>
    public static readonly Dictionary<string, string> 名称 = new()
    {
        { "KIHON", "基本情報" }, { "KZYUZO1", "贈与税" }, { "S11F21", "小規模宅地等" },
        { "HHZ010", "土地" }, { "HHZ012", "借地権" }, { "HHZ020", "家屋" }, { "HHZ030", "事業用財産" }, { "HHZ040", "有価証券" },
        { "HHZ050", "現金預貯金" }, { "HHZ060", "家庭用財産" }, { "HHZ070", "生命保険金等" }, { "HHZ080", "その他の財産" },
    };

    // 列は 名前（文字）、名前:d（金額・面積）、名前:b（フラグ）
    public DB()
    {
        DataSetName = "DB";
        Add("KIHON", "氏名", "ステータス", "税理士", "申告区分", "印字相続税:b", "印字贈与税:b");
        Add("KZYUZO1", "F1:b", "受贈者", "贈与額:d");
        Add("S11F21", "T_1_1_2:d", "T_1_1_6:d", "T_1_1_8:d", "全員の同意:b");
        Add("S11F10", "T_1_1_2:d", "T_1_1_6:d", "T_1_1_8:d");
        Add("S11F20", "T_1_1_2:d", "T_1_1_6:d", "T_1_1_8:d");
        Add("S11F30", "T_1_2_1:d");
        foreach (string table in 補助台帳)
            Add(table, "名称", "金額:d");
        // The values fill KIHON's first four columns in order (氏名, ステータス, 税理士, 申告区分), and the two
        // flag columns take their false default.
        Tables["KIHON"].Rows.Add("", "作成中", "", "期限内");
    }

    public DataTable KZYUZO1 => Tables["KZYUZO1"];

    // 帳票 id の表（贈与税の帳票は KZYUZO1）
    public static string TableOf(string id_) => id_ == "KZYUZO" ? "KZYUZO1" : id_;

    // 帳票の見出し：id と名称
    public static string Caption(string table_) => 名称.TryGetValue(table_, out string name) ? table_ + " " + name : table_;

    private void Add(string name_, params string[] columns_)
    {
        DataTable table = Tables.Add(name_);
        // A spec without a colon gives a string column. After the colon, "d" gives decimal and any
        // other suffix gives bool: "金額:d" is a decimal 金額 and "全員の同意:b" is a bool.
        foreach (string[] column in columns_.Select(c => c.Split(':')))
        {
            DataColumn c = table.Columns.Add(column[0], column.Length == 1 ? typeof(string) : column[1] == "d" ? typeof(decimal) : typeof(bool));
            // New rows therefore hold false rather than DBNull in flag columns.
            if (c.DataType == typeof(bool))
                c.DefaultValue = false;
        }
    }
}
