/*
 * Builds pages as string arrays, with the title first and one text line per item after it, and
 * prints or previews them through SozokuDocument. The page sequences are lazy LINQ, so rows and
 * the Kihon print settings are read only when a print run starts, and again on each rerun. Hakushi
 * sets a flag that Item reads to drop values and Zeirishi reads to add the 税理士 line regardless of
 * its setting.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace Hand.Fendevio.Sozok37;

// 帳票の印刷とプレビュー（帳票は1ページ：見出しと行）
public class PrintSozoku
{
    public static bool IsActived;
    private readonly LambdaDataManager dataManager;
    private bool hakushi;

    public PrintSozoku(LambdaDataManager dataManager_)
    {
        dataManager = dataManager_;
    }

    public event PrintPreviewDialog.EventHandlerButtonClick Option2_Click;
    public Form MainForm;
    public bool IsOption2;
    private DataRow Kihon => dataManager.T.Tables["KIHON"].Rows[0];

    // 白紙印刷：すべての帳票を項目名だけで
    public void Hakushi()
    {
        hakushi = true;
        // S050F1 comes first, then one layout for each table name in dataManager.T, in table
        // order.
        new SozokuDocument(new[] { "S050F1" }.Concat(dataManager.T.Tables.Cast<DataTable>().Select(t => t.TableName)).Select(Layout)).Print();
    }

    // OCR印刷：相続税は S050F1 と S11F*、贈与税は印刷する行ごとに1ページ
    public void OCR(string key_)
    {
        // Only KZYUZO1 rows whose F1 is false are printed, one page per row: caption, that row's
        // items, then the 税理士 line when 印字贈与税 is true. DBNull counts as not set.
        if (key_ == "OCR印刷（贈与税）")
            new SozokuDocument(dataManager.T.Tables["KZYUZO1"].Select("F1=false").Select(r => Page(DB.Caption("KZYUZO1"), new[] { r }).Concat(Zeirishi("贈与税")).ToArray())).Print();
        else
            new SozokuDocument(new[] { "S050F1", "S11F21", "S11F10", "S11F20", "S11F30" }.Select(Layout)).Print();
    }

    public void Isanbu()
    {
        new SozokuDocument(new[] { new[] { "遺産分割協議書", "被相続人 " + Kihon["氏名"] + " の遺産を、相続人全員の協議により次のとおり分割する。", "" }
            .Concat(DB.補助台帳.SelectMany(t => dataManager.T.Tables[t].Select().Select(r => DB.名称[t] + "　" + r["名称"] + "　" + r["金額"] + " 円")))
            .Concat(new[] { "", "令和　　年　　月　　日", "", "相続人　住所", "相続人　氏名　　　　　　　　　　　　　印" }).ToArray() }).Print();
    }

    // 帳票は1ページなので page_ によらない
    public void Preview(string id_, int page_)
    {
        // Option2_Click is read when the dialog is built, so handlers must be subscribed before
        // Preview; the dialog is disposed once ShowDialog returns.
        using (PrintPreviewDialog dialog = new(new SozokuDocument(new[] { id_ }.Select(Layout)), id_, IsOption2, Option2_Click))
            dialog.ShowDialog(MainForm);
    }

    // 税理士名（その税の印字設定があるとき）
    private IEnumerable<string> Zeirishi(string tax_) => hakushi || true.Equals(Kihon["印字" + tax_]) ? new[] { Item("税理士", Kihon["税理士"]) } : new string[0];

    /// <summary>
    /// For example, Item("名称", "House") gives 名称：House, and in blank printing it gives 名称：.
    /// </summary>
    private string Item(string label_, object value_) => label_ + "：" + (hakushi ? "" : value_);

    /// <summary>
    /// Each row adds one label：value line per column, in column order, followed by an empty line.
    /// </summary>
    private string[] Page(string title_, IEnumerable<DataRow> rows_) =>
        new[] { title_ }.Concat(rows_.SelectMany(r => r.Table.Columns.Cast<DataColumn>().Select(c => Item(c.ColumnName, r[c])).Concat(new[] { "" }))).ToArray();

    // S050F1 は申告書の要約、表の id はその表の行
    private string[] Layout(string id_)
    {
        if (id_ == "S050F1")
            return new[] { "S050F1 相続税の申告書", Item("被相続人", Kihon["氏名"]) }.Concat(Zeirishi("相続税")).Concat(new[] { Item("課税価格の合計額", dataManager["S11F30_T_1_2_1"].C) }).ToArray();
        DataTable table = dataManager.T.Tables[DB.TableOf(id_)];
        // In blank printing, a single detached NewRow supplies the table's columns, so each label
        // still appears once.
        return Page(DB.Caption(table.TableName), hakushi ? new[] { table.NewRow() } : table.Select());
    }
}

// ページは印刷のたびに作り直す
public class SozokuDocument : PrintDocument
{
    private readonly IEnumerable<string[]> layout;
    private int page;

    public SozokuDocument(IEnumerable<string[]> layout_)
    {
        layout = layout_;
    }

    public List<string[]> Pages { get; private set; }

    protected override void OnBeginPrint(PrintEventArgs e)
    {
        // Materialising the layout here re-reads the data at every print run, which is what lets
        // InvalidatePreview show changed settings. page restarts at 0.
        Pages = layout.ToList();
        page = 0;
        base.OnBeginPrint(e);
    }

    protected override void OnPrintPage(PrintPageEventArgs e)
    {
        base.OnPrintPage(e);
        string[] lines = Pages[page++];
        using (Font title = new("IPAGothic", 16), body = new Font("IPAGothic", 10))
        {
            e.Graphics.DrawString(lines[0], title, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
            for (int i = 1; i < lines.Length; i++)
                e.Graphics.DrawString(lines[i], body, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top + (i + 2) * body.Height * 1.5f);
        }
        e.HasMorePages = page < Pages.Count;
    }
}
