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
    }
}
