/*
 * Checks printed and previewed output. Printed clicks a print command and returns the text of the
 * single new PDF that appears in ~/PDF. Previewed returns the page lines a preview built. The
 * tests cover the OCR inheritance and gift returns, blank printing, the agreement, and the
 * preview's 印字設定 redraw.
 */
using System.Diagnostics;

namespace Sozoku37.Tests;

public class PrintTests
{
    // The text of the PDF that a print command makes in ~/PDF
    private static string Printed(Ui ui, string key)
    {
        string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
        Directory.CreateDirectory(folder);
        string[] before = Directory.GetFiles(folder);
        ui.Click(key);
        // Polls every 200 ms, for up to 20 seconds, until a new file appears, then allows 500 ms
        // more before reading it.
        for (int i = 0; i < 100 && !Directory.GetFiles(folder).Except(before).Any(); i++) Thread.Sleep(200);
        Thread.Sleep(500);
        // The "-" argument makes pdftotext write to standard output; Single fails unless exactly
        // one new file appeared.
        Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + Directory.GetFiles(folder).Except(before).Single() + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
        return p.StandardOutput.ReadToEnd();
    }

    private static string[] Previewed(Form preview)
    {
        // DoEvents lets the preview control run its print cycle, which fills Pages; Single
        // requires a one-page document.
        Application.DoEvents();
        return ((SozokuDocument)Ui.Find<PrintPreviewControl>(preview).Document).Pages.Single();
    }

    [Fact]
    public void OcrInheritanceRecalculatesAndPrintsTheReturn() => Ui.Run(ui =>
    {
        DataSet db = ui.Data();
        db.Tables["KIHON"].Rows[0]["氏名"] = "Taro";
        db.Tables["HHZ010"].Rows.Add("A", 1200m);
        db.Tables["HHZ050"].Rows.Add("B", 34m);
        // The expected total is 1200 + 34 = 1234, and the S11F21 page must come after the return
        // page.
        Assert.Matches("Taro(.|\n)*1234(.|\n)*S11F21", Printed(ui, "OCR印刷（相続税）"));
    });

    [Fact]
    public void OcrGiftNeedsRowsToPrintAndPrintsAPageARowWithTheSettingOfInjiSettei() => Ui.Run(ui =>
    {
        DataSet db = ui.Data();
        // Both OKs answer messages: one with no gift rows, and one when the only row has F1 true
        // and so is not printed.
        ui.Answer(Ui.OK, Ui.OK);
        ui.Click("OCR印刷（贈与税）");
        db.Tables["KZYUZO1"].Rows.Add(true, "Ichiro", 100m);
        ui.Click("OCR印刷（贈与税）");
        Assert.Equal("SOZOKI044 SOZOKI103", string.Join(" ", ui.Dialogs));
        db.Tables["KZYUZO1"].Rows.Add(false, "Jiro", 200m);
        db.Tables["KZYUZO1"].Rows.Add(false, "Saburo", 300m);
        db.Tables["KIHON"].Rows[0]["税理士"] = "Zei";
        ui.Click("KZYUZO");
        ui.Answer(f => { Ui.Find<CheckBox>(Ui.Find<TabControl>(f).SelectedTab).Checked = Ui.Find<TabControl>(f).SelectedTab.Text == "贈与税"; Ui.OK(f); });
        ui.Click("印字設定");
        string text = Printed(ui, "OCR印刷（贈与税）");
        // pdftotext ends each page with a form feed, so the pattern demands exactly two pages,
        // Jiro's then Saburo's, each with Zei.
        Assert.Matches("^[^\f]*Jiro[^\f]*Zei[^\f]*\f[^\f]*Saburo[^\f]*Zei[^\f]*\f$", text);
    });

    [Fact]
    public void BlankPrintHasLabelsOnlyAndTheAgreementListsTheLedgers() => Ui.Run(ui =>
    {
        DataSet db = ui.Data();
        db.Tables["KIHON"].Rows[0]["氏名"] = "Taro";
        db.Tables["HHZ020"].Rows.Add("House", 5000m);
        Assert.DoesNotMatch("Taro|House", Printed(ui, "白紙印刷"));
        Assert.Matches("Taro(.|\n)*House\\s+5000", Printed(ui, "遺産分割協議書印刷"));
    });

    [Fact]
    public void PreviewShowsTheActiveLedgerTabAndF9TheReturnWhichInjiSetteiRedraws() => Ui.Run(ui =>
    {
        DataSet db = ui.Data();
        db.Tables["KIHON"].Rows[0]["税理士"] = "Zei";
        db.Tables["HHZ020"].Rows.Add("House", 5000m);
        ui.Click("HHZ000");
        Ui.Find<TabControl>(ui.Main.ActiveMdiChild).SelectedIndex = 2;
        ui.Answer(f => { Assert.Contains("名称：House", Previewed(f)); Ui.Cancel(f); });
        ui.Click("印刷プレビュー");
        ui.Answer(f =>
        {
            // 印字相続税 is off at first. The line appears only after the dialog's OK makes the
            // callback return true and the preview rebuilds its pages.
            Assert.DoesNotContain("税理士：Zei", Previewed(f));
            Ui.Press(f, "印字設定");
            Assert.Contains("税理士：Zei", Previewed(f));
            Ui.Cancel(f);
        }, f => { Ui.Find<CheckBox>(f).Checked = true; Ui.OK(f); });
        Ui.Key(ui.Main.ActiveMdiChild, Keys.F9);
        Assert.Equal("印刷プレビュー - HHZ020 印刷プレビュー - S050F1 印字設定", string.Join(" ", ui.Dialogs));
        foreach (Form f in ui.Main.MdiChildren) f.Close();
        ui.Click("印刷プレビュー");
        Assert.Equal("エラー", ui.Dialogs.Last());
    });
}
