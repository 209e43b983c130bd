using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.DialogOptionSetting;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok37;
using Xunit;

namespace Sozoku37.Tests
{
    public class CaseTests
    {
        private static DataRowView Current(Ui ui)
        {
            return (DataRowView)((FormMDIBase)ui.Main.ActiveMdiChild).BindingSource.Current;
        }

        [Fact]
        public void NewCaseShowsKihonAndSaveWritesTheCaseFile()
        {
            Ui.Run(ui =>
            {
                Assert.Equal(new[] { "ファイル", "帳票", "印刷", "データ", "表示", "ツール", "ヘルプ" }, ui.Main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                ui.Click("新規作成");
                Assert.Equal("KIHON_1", ui.Main.ActiveMdiChild.Name);
                Current(ui)["氏名"] = "相続 太郎";
                Current(ui).EndEdit();
                Assert.EndsWith("*", ui.Main.Text);
                ui.Answer(Ui.OK);
                ui.Click("保存");
                Assert.Equal(new[] { "相続税・贈与税 [SOZOKI001]" }, ui.Dialogs);
                Assert.False(ui.Main.Text.EndsWith("*"));
                Assert.Contains("相続 太郎", File.ReadAllText(Directory.GetFiles(FormOptionSetting.DataFolder).Single()));
            });
        }

        [Fact]
        public void OpenListsCasesEditsOneLoadsTheChosenAndWarnsWhereTheRulesHold()
        {
            Ui.Run(ui =>
            {
                Ui.SaveCase("1", db => db.Tables["KIHON"].Rows[0]["氏名"] = "甲");
                Ui.SaveCase("2", db =>
                {
                    db.Tables["KIHON"].Rows[0]["氏名"] = "乙";
                    db.Tables["S11F21"].Rows.Add(331m, 0m, 0m, false);
                    db.Tables["S11F10"].Rows.Add(330m, 100m, 0m);
                    db.Tables["S11F20"].Rows.Add(330m, 0m, 400m);
                    db.Tables["HHZ010"].Rows.Add("宅地", 1000000001m);
                });
                ui.Answer(f =>
                {
                    FormSearch search = (FormSearch)f;
                    Assert.Equal(new[] { "甲", "乙" }, search.DataList.Table.Rows.Cast<DataRow>().Select(r => r["氏名"]));
                    search.DataList.Grid.CurrentCell = search.DataList.Grid.Rows[1].Cells[0];
                    Ui.Press(search, "プロパティ");
                    Assert.Equal("確定", search.DataList.Table.Rows[1]["ステータス"]);
                    search.DataList.Grid.CurrentCell = search.DataList.Grid.Rows[1].Cells[0];
                    Ui.OK(f);
                }, f =>
                {
                    Ui.Find<ComboBox>(f).Text = "確定";
                    Ui.OK(f);
                }, Ui.OK, Ui.OK, Ui.OK, Ui.OK);
                ui.Click("開く");
                Assert.Equal("乙", Current(ui)["氏名"]);
                Assert.Equal(new[] { "データを開く", "プロパティ", "[SOZOKI024]", "[SOZOKI025]", "[SOZOKI021]", "[SOZOKI090]" }, ui.Dialogs.Select(d => d.Substring(d.IndexOf('[') < 0 ? 0 : d.IndexOf('['))));

                ui.Dialogs.Clear();
                ui.Answer(f => { ((FormSearch)f).DataList.Grid.CurrentCell = ((FormSearch)f).DataList.Grid.Rows[0].Cells[0]; Ui.OK(f); });
                ui.Click("開く");
                Assert.Equal("甲", Current(ui)["氏名"]);
                Assert.Equal(new[] { "データを開く" }, ui.Dialogs);
            });
        }
    
        [Fact]
        public void TyohyoToolsOpenEachFormOnceAndFormToolsNeedAForm()
        {
            Ui.Run(ui =>
            {
                Assert.False(ui.Main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Text == "最初").Enabled);
                foreach (string form in new[] { "基本情報", "贈与税", "小規模宅地等", "S11F10", "S11F20", "S11F30", "補助台帳", "基本情報" })
                {
                    ui.Click(form);
                }
                Assert.Equal(7, ui.Main.MdiChildren.Length);
                Assert.Equal("KIHON_1", ui.Main.ActiveMdiChild.Name);
                Assert.Equal("HHZ010", ((FormMDIBase)ui.Main.MdiChildren.Single(f => f is Table_HHZ000)).BindingSource.DataMember);
                Assert.Equal(9, Ui.Find<TabControl>(ui.Main.MdiChildren.Single(f => f is Table_HHZ000)).TabCount);
                Assert.True(ui.Main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Text == "最初").Enabled);
            });
        }

        [Fact]
        public void NavigationListAndF8MoveTheRowButAnUncommittableInputStopsThem()
        {
            Ui.Run(ui =>
            {
                ui.Click("新規作成");
                foreach (string name in new[] { "A", "B", "C" })
                    ((DataSet)((FormMDIBase)ui.Main.ActiveMdiChild).BindingSource.DataSource).Tables["KZYUZO1"].Rows.Add(false, name, 100m);
                ui.Click("贈与税");
                FormMDIBase form = (FormMDIBase)ui.Main.ActiveMdiChild;
                ui.Click("最後", true);
                Assert.Equal("C", Current(ui)["受贈者"]);
                ui.Click("前へ");
                Assert.Equal("B", Current(ui)["受贈者"]);
                ui.Click("最初");
                ui.Click("次へ", true);
                Assert.Equal("B", Current(ui)["受贈者"]);
                ui.Answer(f => { ((FormSearch)f).DataList.Grid.CurrentCell = ((FormSearch)f).DataList.Grid.Rows[2].Cells[0]; Ui.OK(f); });
                ui.Click("データ一覧");
                Assert.Equal("C", Current(ui)["受贈者"]);
                ui.Answer(f => { ((FormSearch)f).DataList.Grid.CurrentCell = ((FormSearch)f).DataList.Grid.Rows[0].Cells[0]; Ui.OK(f); });
                DataGridView grid = Ui.Find<DataGridView>(form);
                Ui.Key(grid, Keys.F8);
                Assert.Equal("A", Current(ui)["受贈者"]);

                grid.CurrentCell = grid.Rows[0].Cells["贈与額"];
                grid.BeginEdit(false);
                grid.EditingControl.Text = "abc";
                ui.Answer(Ui.OK);
                ui.Click("次へ");
                Assert.Equal("A", Current(ui)["受贈者"]);
                Assert.Equal(new[] { "データ一覧 - 贈与税", "データ一覧 - 贈与税", "相続税・贈与税 [LAMBDA001]" }, ui.Dialogs);
            });
        }

        [Fact]
        public void TabDisplayIsRefusedWhileAFormIsOpenAndElseOpensFormsMaximized()
        {
            Ui.Run(ui =>
            {
                ui.Click("タブ表示");
                ui.Click("基本情報");
                Assert.Equal(FormWindowState.Maximized, ui.Main.ActiveMdiChild.WindowState);
                ui.Answer(Ui.OK);
                ui.Click("タブ表示");
                Assert.Equal(new[] { "相続税・贈与税 [SOZOKI055]" }, ui.Dialogs);
                Assert.True(ui.Main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Text == "タブ表示").Checked);
            });
        }
    }
}
