/*
 * Checks case-management commands against the XML case files they change: settings, the bulk 税理士
 * update, deletion, status edit, conversion from ZenDataFolder, 修正申告 creation, and backup with
 * restore. SaveCases writes 1.xml to n.xml with 氏名 N1 to Nn. Cases joins one KIHON column over the
 * files, sorted by path.
 */
namespace Sozoku37.Tests;

public class ManageTests
{
    // Column of KIHON of each case in the folder
    private static string Cases(string column, string folder = null) =>
        string.Join(" ", Directory.GetFiles(folder ?? FormOptionSetting.DataFolder, "*.xml").OrderBy(f => f).Select(f => Ui.Kihon(f)[column]));

    private static void SaveCases(int count)
    {
        for (int i = 1; i <= count; i++)
            Ui.SaveCase(i.ToString(), db => db.Tables["KIHON"].Rows[0]["氏名"] = "N" + i);
    }

    [Fact]
    public void SettingsKeepOnOkOnlyAndZeirishiIkkatuWritesTheNameIntoTheCheckedCases() => Ui.Run(ui =>
    {
        SaveCases(3);
        string before = FormOptionSetting.ZeirishiName;
        // The first settings dialog is cancelled after typing and the second is confirmed. Pick(0,
        // 0, 2) then ticks the first and third cases for the bulk update.
        ui.Answer(f => { f.Controls[0].Controls[7].Text = "X"; Ui.Cancel(f); }, f => { f.Controls[0].Controls[7].Text = "Zei"; Ui.OK(f); }, Ui.Pick(0, 0, 2));
        ui.Click("設定");
        Assert.Equal(before, FormOptionSetting.ZeirishiName);
        ui.Click("設定");
        Assert.EndsWith("Zei", File.ReadAllText(Path.Combine(FormOptionSetting.DataFolder, "../Option.txt")).Trim());
        ui.Click("税理士基本情報一括変更");
        // The unticked middle case keeps an empty 税理士, which still takes its place, hence the
        // double space.
        Assert.Equal("Zei  Zei", Cases("税理士"));
    });

    [Fact]
    public void DeleteRemovesTheCheckedCasesAfterYesAndNothingWhenNoneIsChecked() => Ui.Run(ui =>
    {
        SaveCases(3);
        // The first 削除 ticks cases 1 and 3 and confirms with Yes. The second gets only OK with
        // nothing ticked, so only N2 is deleted-free and remains.
        ui.Answer(Ui.Pick(0, 0, 2), f => f.DialogResult = DialogResult.Yes, Ui.OK);
        ui.Click("削除");
        ui.Click("削除");
        Assert.Equal("N2", Cases("氏名"));
    });

    [Fact]
    public void StatusEditSavesTheSelectedCase() => Ui.Run(ui =>
    {
        SaveCases(2);
        ui.Answer(Ui.Pick(1), f => { Ui.Find<ComboBox>(f).Text = "確定"; Ui.OK(f); });
        ui.Click("ステータス変更");
        // A case whose status was not edited reads 作成中.
        Assert.Equal("作成中 確定", Cases("ステータス"));
    });

    [Fact]
    public void ConvertAndSyuseiMakeNewCasesAndLeaveTheSources() => Ui.Run(ui =>
    {
        Ui.SaveCase("zen", db => db.Tables["KIHON"].Rows[0]["ステータス"] = "確定", FormOptionSetting.ZenDataFolder);
        ui.Answer(Ui.Pick(0, 0), Ui.Pick(0, 0));
        ui.Click("データ変換");
        Assert.Equal("確定", Cases("ステータス", FormOptionSetting.ZenDataFolder));
        Assert.Equal("作成中", Cases("ステータス"));
        ui.Click("修正申告データ作成");
        // Each command gets Pick(0, 0), which ticks the one listed case, and each source case
        // keeps its values.
        Assert.Equal("期限内 修正", Cases("申告区分"));
    });

    [Fact]
    public void BackupCopiesAndLogsTheChosenCasesAndRestoreBringsThemBack() => Ui.Run(ui =>
    {
        SaveCases(2);
        if (Directory.Exists(FormOptionSetting.BackupFolder)) Directory.Delete(FormOptionSetting.BackupFolder, true);
        string log = null;
        for (int i = 0; i < 2; i++)
            ui.Answer(f => { Ui.Press(f, "選択"); Ui.Press(f, "ログ"); Ui.OK(f); }, Ui.Pick(0, i == 0 ? 1 : 0), f => { log = Ui.Find<TextBox>(f).Text; Ui.OK(f); }, Ui.OK);
        ui.Click("バックアップ");
        Assert.Equal("N2", Cases("氏名", FormOptionSetting.BackupFolder));
        File.Delete(Path.Combine(FormOptionSetting.DataFolder, "2.xml"));
        ui.Click("リストア");
        Assert.Contains("バックアップ\t" + Path.Combine(FormOptionSetting.DataFolder, "2.xml"), log);
        Assert.Equal("N1 N2", Cases("氏名"));
        Assert.Equal("LAMBDA003 LAMBDA004", string.Join(" ", ui.Dialogs.Where(d => d.StartsWith("LAMBDA"))));
    });
}
