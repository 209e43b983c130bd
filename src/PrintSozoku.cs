using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.Sozok37
{
    /// <summary>
    /// 帳票の印刷とプレビュー
    /// </summary>
    public class PrintSozoku
    {
        public static bool IsActived;
        private readonly LambdaDataManager dataManager;
        private bool hakushi;

        public PrintSozoku(LambdaDataManager dataManager_)
        {
            this.dataManager = dataManager_;
        }

        public event PrintPreviewDialog.EventHandlerButtonClick Option2_Click;
        public Form IsFormMain { get; set; }
        public bool IsOption2 { get; set; }

        /// <summary>
        /// 白紙印刷：すべての帳票を項目名だけで
        /// </summary>
        public void Hakushi()
        {
            this.hakushi = true;
            new SozokuDocument(() => new[] { "S050F1" }.Concat(this.dataManager.T.Tables.Cast<DataTable>().Select(t => t.TableName)).SelectMany(this.Layout).ToList()).Print();
        }

        /// <summary>
        /// OCR印刷：相続税は S050F1 と S11F*、贈与税は印刷する行ごとに1ページ
        /// </summary>
        public void OCR(string key_)
        {
            if (key_ == "OCR印刷（贈与税）")
            {
                new SozokuDocument(() => this.dataManager.T.Tables["KZYUZO1"].Select("F1=false").Select(this.ZouyoPage).ToList()).Print();
            }
            else
            {
                new SozokuDocument(() => new[] { "S050F1", "S11F21", "S11F10", "S11F20", "S11F30" }.SelectMany(this.Layout).ToList()).Print();
            }
        }

        /// <summary>
        /// 遺産分割協議書
        /// </summary>
        public void Isanbu()
        {
            List<string> lines = new List<string> { "被相続人 " + this.Kihon["氏名"] + " の遺産について、相続人全員で協議した結果、", "次のとおり分割することに合意した。", "" };
            foreach (string table in DB.補助台帳)
            {
                lines.AddRange(this.dataManager.T.Tables[table].Select().Select(r => DB.名称[table] + "　" + r["名称"] + "　" + r["金額"] + " 円"));
            }
            lines.AddRange(new[] { "", "令和　　年　　月　　日", "", "相続人　住所", "相続人　氏名　　　　　　　　　　　　　印" });
            new SozokuDocument(() => new List<string[]> { new[] { "遺産分割協議書" }.Concat(lines).ToArray() }).Print();
        }

        /// <summary>
        /// 帳票のプレビュー（page_ が -1 なら全ページ）
        /// </summary>
        public void Preview(string id_, int page_)
        {
            SozokuDocument document = new SozokuDocument(() => page_ < 0 ? this.Layout(id_) : this.Layout(id_).GetRange(page_, 1));
            using (PrintPreviewDialog dialog = new PrintPreviewDialog(document, id_, this.IsOption2, this.Option2_Click))
            {
                dialog.ShowDialog(this.IsFormMain);
            }
        }

        private DataRow Kihon
        {
            get { return this.dataManager.T.Tables["KIHON"].Rows[0]; }
        }

        // 税理士名（印字設定でその税が印字するときだけ）
        private IEnumerable<string> Zeirishi(string tax_)
        {
            return this.hakushi || true.Equals(this.Kihon["印字" + tax_]) ? new[] { this.Item("税理士", this.Kihon["税理士"]) } : new string[0];
        }

        private string Item(string label_, object value_)
        {
            return label_ + "：" + (this.hakushi ? "" : value_);
        }

        private string[] ZouyoPage(DataRow row_)
        {
            return new[] { "KZYUZO1 贈与税" }.Concat(row_.Table.Columns.Cast<DataColumn>().Select(c => this.Item(c.ColumnName, row_[c]))).Concat(this.Zeirishi("贈与税")).ToArray();
        }

        // S050F1 は申告書の要約、表の id はその表の行
        private List<string[]> Layout(string id_)
        {
            if (id_ == "S050F1")
            {
                return new List<string[]> { new[] { "S050F1 相続税の申告書", this.Item("被相続人", this.Kihon["氏名"]) }
                    .Concat(this.Zeirishi("相続税")).Concat(new[] { this.Item("課税価格の合計額", this.dataManager["S11F30_T_1_2_1"].C) }).ToArray() };
            }
            DataTable table = this.dataManager.T.Tables[id_ == "KZYUZO" ? "KZYUZO1" : id_];
            string name;
            List<string> lines = new List<string> { table.TableName + " " + (DB.名称.TryGetValue(table.TableName, out name) ? name : "") };
            foreach (DataRow row in this.hakushi ? new[] { table.NewRow() } : table.Select())
            {
                lines.AddRange(table.Columns.Cast<DataColumn>().Select(c => this.Item(c.ColumnName, row[c])));
                lines.Add("");
            }
            return new List<string[]> { lines.ToArray() };
        }
    }

    /// <summary>
    /// 1ページ = 見出しと行の文字列
    /// </summary>
    public class SozokuDocument : PrintDocument
    {
        private readonly Func<List<string[]>> layout;
        private int page;

        public SozokuDocument(Func<List<string[]>> layout_)
        {
            this.layout = layout_;
            this.DocumentName = "Sozoku37";
        }

        public List<string[]> Pages { get; private set; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            this.Pages = this.layout();
            this.page = 0;
            base.OnBeginPrint(e);
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            string[] lines = this.Pages[this.page++];
            using (Font title = new Font("IPAGothic", 16), body = new Font("IPAGothic", 10))
            {
                e.Graphics.DrawString(lines[0], title, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
                for (int i = 1; i < lines.Length; i++)
                {
                    e.Graphics.DrawString(lines[i], body, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top + (i + 2) * body.Height * 1.5f);
                }
            }
            e.HasMorePages = this.page < this.Pages.Count;
        }
    }
}
