using System.IO;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.DialogOptionSetting;
using Xunit;

namespace Sozoku37.Tests
{
    public class ManageTests
    {
        private static string[] Files(string folder = null)
        {
            return Directory.GetFiles(folder ?? FormOptionSetting.DataFolder, "*.xml").Select(Path.GetFileName).OrderBy(f => f).ToArray();
        }

        private static void Cases(params string[] names)
        {
            foreach (string name in names) Ui.SaveCase(name, db => db.Tables["KIHON"].Rows[0]["氏名"] = name);
        }

        [Fact]
        public void SettingsKeepOnOkOnlyAndZeirishiIkkatuWritesTheNameIntoTheCheckedCases()
        {
            Ui.Run(ui =>
            {
                Cases("1", "2", "3");
                string before = FormOptionSetting.ZeirishiName;
                ui.Answer(f => { f.Controls[0].Controls[7].Text = "X"; Ui.Cancel(f); }, f => { f.Controls[0].Controls[7].Text = "Zei"; Ui.OK(f); });
                ui.Click("設定");
                Assert.Equal(before, FormOptionSetting.ZeirishiName);
                ui.Click("設定");
                Assert.Contains("Zei", File.ReadAllText(Path.Combine(Path.GetDirectoryName(FormOptionSetting.DataFolder), "Option.txt")));
                ui.Answer(f => { Ui.Check(f, 0, 2); Ui.OK(f); });
                ui.Click("税理士基本情報一括変更");
                Assert.Equal(new object[] { "Zei", "", "Zei" }, Files().Select(f => Ui.Kihon(f)["税理士"]));
            });
        }

        [Fact]
        public void DeleteRemovesTheCheckedCasesAfterYesAndNothingWhenNoneIsChecked()
        {
            Ui.Run(ui =>
            {
                Cases("1", "2", "3");
                ui.Answer(f => { Ui.Check(f, 0, 2); Ui.OK(f); }, f => f.DialogResult = DialogResult.Yes, Ui.OK);
                ui.Click("削除");
                Assert.Equal(new[] { "2.xml" }, Files());
                ui.Click("削除");
                Assert.Equal(new[] { "2.xml" }, Files());
            });
        }

        [Fact]
        public void StatusEditSavesTheSelectedCase()
        {
            Ui.Run(ui =>
            {
                Cases("1", "2");
                ui.Answer(f => { ((Hand.Fendevio.Lambda.FormSearch)f).DataList.Grid.CurrentCell = ((Hand.Fendevio.Lambda.FormSearch)f).DataList.Grid.Rows[1].Cells[0]; Ui.OK(f); },
                    f => { Ui.Find<ComboBox>(f).Text = "確定"; Ui.OK(f); });
                ui.Click("ステータス変更");
                Assert.Equal(new object[] { "作成中", "確定" }, Files().Select(f => Ui.Kihon(f)["ステータス"]));
            });
        }

        [Fact]
        public void ConvertAndSyuseiMakeNewCasesAndLeaveTheSources()
        {
            Ui.Run(ui =>
            {
                Ui.SaveCase("zen", db => db.Tables["KIHON"].Rows[0]["ステータス"] = "確定", FormOptionSetting.ZenDataFolder);
                ui.Answer(f => { Ui.Check(f, 0); Ui.OK(f); });
                ui.Click("データ変換");
                Assert.Equal("確定", Ui.Kihon("zen.xml", FormOptionSetting.ZenDataFolder)["ステータス"]);
                string converted = Files().Single();
                Assert.Equal("作成中", Ui.Kihon(converted)["ステータス"]);
                ui.Answer(f => { Ui.Check(f, 0); Ui.OK(f); });
                ui.Click("修正申告データ作成");
                Assert.Equal(new object[] { "期限内", "修正" }, Files().Select(f => Ui.Kihon(f)["申告区分"]));
            });
        }

        [Fact]
        public void BackupCopiesAndLogsTheChosenCasesAndRestoreBringsThemBack()
        {
            Ui.Run(ui =>
            {
                Cases("1", "2");
                if (Directory.Exists(FormOptionSetting.BackupFolder)) Directory.Delete(FormOptionSetting.BackupFolder, true);
                string log = null;
                ui.Answer(f => { Ui.Press(f, "選択"); Ui.Press(f, "ログ"); Ui.OK(f); }, f => { Ui.Check(f, 1); Ui.OK(f); },
                    f => { log = Ui.Find<TextBox>(f).Text; Ui.OK(f); }, Ui.OK);
                ui.Click("バックアップ");
                Assert.Equal(new[] { "2.xml" }, Files(FormOptionSetting.BackupFolder));
                Assert.Equal("", log);
                File.Delete(Path.Combine(FormOptionSetting.DataFolder, "2.xml"));
                ui.Answer(f => { Ui.Press(f, "選択"); Ui.Press(f, "ログ"); Ui.OK(f); }, f => { Ui.Check(f, 0); Ui.OK(f); },
                    f => { log = Ui.Find<TextBox>(f).Text; Ui.OK(f); }, Ui.OK);
                ui.Click("リストア");
                Assert.Contains("バックアップ\t" + Path.Combine(FormOptionSetting.DataFolder, "2.xml"), log);
                Assert.Equal(new[] { "1.xml", "2.xml" }, Files());
                Assert.Equal(new[] { "相続税・贈与税 [LAMBDA003]", "相続税・贈与税 [LAMBDA004]" }, ui.Dialogs.Where(d => d.Contains("[")));
            });
        }
    }
}
