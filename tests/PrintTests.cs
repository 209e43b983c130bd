using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok37;
using Xunit;

namespace Sozoku37.Tests
{
    public class PrintTests
    {
        private static readonly string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        /// <summary>Runs a print command and returns the text of the PDF that the queue writes.</summary>
        private static string Printed(Ui ui, string command)
        {
            Directory.CreateDirectory(pdfFolder);
            string[] before = Directory.GetFiles(pdfFolder);
            ui.Click(command);
            for (int i = 0; i < 100 && Directory.GetFiles(pdfFolder).Length == before.Length; i++) Thread.Sleep(200);
            string pdf = Directory.GetFiles(pdfFolder).Except(before).Single();
            Thread.Sleep(500);
            Process p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }

        private static DataSet Data(Ui ui)
        {
            ui.Click("基本情報");
            return (DataSet)((FormMDIBase)ui.Main.ActiveMdiChild).BindingSource.DataSource;
        }

        [Fact]
        public void OcrInheritanceRecalculatesAndPrintsTheReturn()
        {
            Ui.Run(ui =>
            {
                DataSet db = Data(ui);
                db.Tables["KIHON"].Rows[0]["氏名"] = "Taro";
                db.Tables["HHZ010"].Rows.Add("A", 1200m);
                db.Tables["HHZ050"].Rows.Add("B", 34m);
                string text = Printed(ui, "OCR印刷（相続税）");
                Assert.Contains("Taro", text);
                Assert.Contains("1234", text);
            });
        }
    
        [Fact]
        public void OcrGiftNeedsRowsToPrintAndPrintsAPageARowWithTheSettingOfInjiSettei()
        {
            Ui.Run(ui =>
            {
                DataTable gifts = Data(ui).Tables["KZYUZO1"];
                ui.Answer(Ui.OK, Ui.OK);
                ui.Click("OCR印刷（贈与税）");
                gifts.Rows.Add(true, "Ichiro", 100m);
                ui.Click("OCR印刷（贈与税）");
                Assert.Equal(new[] { "相続税・贈与税 [SOZOKI044]", "相続税・贈与税 [SOZOKI103]" }, ui.Dialogs);
                gifts.Rows.Add(false, "Jiro", 200m);
                gifts.Rows.Add(false, "Saburo", 300m);
                ((DataSet)gifts.DataSet).Tables["KIHON"].Rows[0]["税理士"] = "Zei";
                ui.Click("贈与税");
                ui.Answer(f => { Assert.Equal("贈与税", Ui.Find<TabControl>(f).SelectedTab.Text); Ui.Find<CheckBox>(Ui.Find<TabControl>(f).SelectedTab).Checked = true; Ui.OK(f); });
                ui.Click("印字設定");
                string text = Printed(ui, "OCR印刷（贈与税）");
                Assert.Equal(2, text.Split('\f').Length - 1);
                Assert.Contains("Saburo", text);
                Assert.Contains("Zei", text);
                Assert.DoesNotContain("Ichiro", text);
            });
        }

        [Fact]
        public void BlankPrintHasLabelsOnlyAndTheAgreementListsTheLedgers()
        {
            Ui.Run(ui =>
            {
                DataSet db = Data(ui);
                db.Tables["KIHON"].Rows[0]["氏名"] = "Taro";
                db.Tables["HHZ020"].Rows.Add("House", 5000m);
                string blank = Printed(ui, "白紙印刷");
                Assert.Contains("T_1_2_1", blank);
                Assert.DoesNotContain("Taro", blank);
                string agreement = Printed(ui, "遺産分割協議書印刷");
                Assert.Contains("Taro", agreement);
                Assert.Matches("House +5000", agreement);
            });
        }

        [Fact]
        public void PreviewShowsTheActiveLedgerTabAndF9TheReturnWhichInjiSetteiRedraws()
        {
            Ui.Run(ui =>
            {
                DataSet db = Data(ui);
                db.Tables["KIHON"].Rows[0]["税理士"] = "Zei";
                db.Tables["HHZ020"].Rows.Add("House", 5000m);
                ui.Click("補助台帳");
                Ui.Find<TabControl>(ui.Main.ActiveMdiChild).SelectedIndex = 2;
                string[] pages = null;
                ui.Answer(f => { Assert.Equal("印刷プレビュー - HHZ020", f.Text); pages = Pages(f).Single(); Ui.Cancel(f); });
                ui.Click("印刷プレビュー");
                Assert.Contains("名称：House", pages);
                ui.Answer(f =>
                {
                    Assert.DoesNotContain("税理士：Zei", Pages(f).Single());
                    Ui.Press(f, "印字設定");
                    pages = Pages(f).Single();
                    Ui.Cancel(f);
                }, f => { Assert.Equal("相続税", Ui.Find<TabControl>(f).SelectedTab.Text); Ui.Find<CheckBox>(f).Checked = true; Ui.OK(f); });
                Ui.Key(ui.Main.ActiveMdiChild, Keys.F9);
                Assert.Contains("税理士：Zei", pages);
            });
        }

        private static System.Collections.Generic.List<string[]> Pages(Form preview)
        {
            Application.DoEvents();
            return ((SozokuDocument)Ui.Find<PrintPreviewControl>(preview).Document).Pages;
        }
    }
}
