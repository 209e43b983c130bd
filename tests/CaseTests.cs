/*
 * Drives the main window end to end through Ui. It covers creating and saving a case, opening
 * cases from the search list with its property editor, opening each form window once, moving the
 * current row by toolbar, list and F8, and the tab-display toggle. Each test queues answers for
 * the dialogs it expects, then checks the titles or message ids that Ui recorded.
 */
namespace Sozoku37.Tests;

public class CaseTests
{
    [Fact]
    public void NewCaseShowsKihonAndSaveWritesTheCaseFile() => Ui.Run(ui =>
    {
        // The top-level menu captions must appear in exactly this order.
        Assert.Equal("ファイル 帳票 印刷 データ 表示 ツール ヘルプ", string.Join(" ", ui.Main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text)));
        ui.Click("新規作成");
        ui.Current["氏名"] = "甲";
        ui.Current.EndEdit();
        // A committed edit marks the title with a trailing asterisk, and a successful save removes
        // it.
        Assert.EndsWith("*", ui.Main.Text);
        ui.Answer(Ui.OK);
        ui.Click("保存");
        Assert.Equal("SOZOKI001", ui.Dialogs.Single());
        Assert.False(ui.Main.Text.EndsWith("*"));
        // Directory.GetFiles gives a full path, which Ui.Kihon's Path.Combine keeps unchanged.
        Assert.Equal("甲", Ui.Kihon(Directory.GetFiles(FormOptionSetting.DataFolder).Single())["氏名"]);
    });

    [Fact]
    public void OpenListsCasesEditsOneLoadsTheChosenAndWarnsWhereTheRulesHold() => Ui.Run(ui =>
    {
        Ui.SaveCase("1", db => db.Tables["KIHON"].Rows[0]["氏名"] = "甲");
        Ui.SaveCase("2", db =>
        {
            // The four message ids expected after case 2 opens follow from these values. Each
            // message is cancelled because no answer is left.
            db.Tables["S11F21"].Rows.Add(331m, 0m, 0m, false);
            db.Tables["S11F10"].Rows.Add(330m, 100m, 0m);
            db.Tables["S11F20"].Rows.Add(330m, 0m, 400m);
            db.Tables["HHZ010"].Rows.Add("宅地", 1000000001m);
        });
        // Pressing プロパティ inside the first answer opens a nested dialog. A later tick answers it
        // with the second answer, and then the first answer resumes and picks row 1.
        ui.Answer(f =>
        {
            DataGridView list = ((FormSearch)f).DataList.Grid;
            Assert.Equal("甲", list.Rows[0].Cells["氏名"].Value);
            list.CurrentCell = list.Rows[1].Cells[0];
            Ui.Press(f, "プロパティ");
            Assert.Equal("確定", list.Rows[1].Cells["ステータス"].Value);
            Ui.Pick(1)(f);
        }, f => { Ui.Find<ComboBox>(f).Text = "確定"; Ui.OK(f); });
        ui.Click("開く");
        Assert.Equal("確定", ui.Current["ステータス"]);
        Assert.Equal("データを開く プロパティ SOZOKI024 SOZOKI025 SOZOKI021 SOZOKI090", string.Join(" ", ui.Dialogs));
        ui.Dialogs.Clear();
        ui.Answer(Ui.Pick(0));
        ui.Click("開く");
        Assert.Equal("甲", ui.Current["氏名"]);
        Assert.Equal("データを開く", ui.Dialogs.Single());
    });

    [Fact]
    public void TyohyoToolsOpenEachFormOnceAndFormToolsNeedAForm() => Ui.Run(ui =>
    {
        ToolStripItem first = ui.Item("M最初");
        Assert.False(first.Enabled);
        // KIHON is clicked twice, but the second click reactivates its window, so seven children
        // remain and KIHON_1 is active.
        foreach (string form in new[] { "KIHON", "KZYUZO", "S11F21", "S11F10", "S11F20", "S11F30", "HHZ000", "KIHON" })
            ui.Click(form);
        Assert.Equal(7, ui.Main.MdiChildren.Length);
        Assert.Equal("KIHON_1", ui.Main.ActiveMdiChild.Name);
        Assert.Equal(9, Ui.Find<TabControl>(ui.Main.MdiChildren.Single(f => f is Table_HHZ000)).TabCount);
        Assert.True(first.Enabled);
    });

    [Fact]
    public void NavigationListAndF8MoveTheRowButAnUncommittableInputStopsThem() => Ui.Run(ui =>
    {
        ui.Gifts();
        ui.Click("T最後");
        ui.Click("M前へ");
        Assert.Equal("B", ui.Current["受贈者"]);
        ui.Click("M最初");
        ui.Click("T次へ");
        Assert.Equal("B", ui.Current["受贈者"]);
        // Answers are used in dialog order: row 2 for the list opened by データ一覧, row 0 for the list
        // F8 opens, then OK for the message raised by the failed commit.
        ui.Answer(Ui.Pick(2), Ui.Pick(0), Ui.OK);
        ui.Click("Mデータ一覧");
        Assert.Equal("C", ui.Current["受贈者"]);
        DataGridView grid = Ui.Find<DataGridView>(ui.Main.ActiveMdiChild);
        Ui.Key(grid, Keys.F8);
        Assert.Equal("A", ui.Current["受贈者"]);
        grid.CurrentCell = grid.Rows[0].Cells["贈与額"];
        grid.BeginEdit(false);
        // Text that cannot be committed to 贈与額 keeps M次へ from leaving row A.
        grid.EditingControl.Text = "abc";
        ui.Click("M次へ");
        Assert.Equal("A", ui.Current["受贈者"]);
        Assert.Equal("LAMBDA001", ui.Dialogs.Last());
    });

    [Fact]
    public void TabDisplayIsRefusedWhileAFormIsOpenAndElseOpensFormsMaximized() => Ui.Run(ui =>
    {
        ui.Click("タブ表示");
        ui.Click("KIHON");
        Assert.Equal(FormWindowState.Maximized, ui.Main.ActiveMdiChild.WindowState);
        ui.Answer(Ui.OK);
        ui.Click("タブ表示");
        Assert.Equal("SOZOKI055", ui.Dialogs.Single());
        // Turning tab display off is refused while a form is open, so the item stays checked.
        Assert.True(((ToolStripMenuItem)ui.Item("タブ表示")).Checked);
    });
}
