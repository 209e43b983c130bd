/*
 * Checks the tool and help commands: version information, system information copied to the
 * clipboard, opening the help PDF, the debug window's command log, the row monitor, generated
 * rows, and text export with import.
 */
using System.Diagnostics;
using Hand.Fendevio.Sozok37.FormDebug;

namespace Sozoku37.Tests;

public class ToolTests
{
    [Fact]
    public void VersionInfoShowsTheVersionAndNoLicenceHolder() => Ui.Run(ui =>
    {
        ui.Answer(f => { Assert.Matches("Sozoku37.exe [0-9.]+(.|\n)*使用者：未登録", Ui.Find<Label>(f).Text); Ui.OK(f); });
        ui.Click("バージョン情報");
    });

    [Fact]
    public void SystemInfoPutsTheProcessorIntoTheClipboardOnOneLine() => Ui.Run(ui =>
    {
        ui.Answer(Ui.OK);
        ui.Click("SystemInfo");
        // The clipboard text is one line, with &br; marking each break, and the clock speed must
        // be digits.
        Assert.Matches("^Sozoku37.exe,.*&br;Processor Name,.+&br;Processor ClockSpeed,[0-9]+&br;", Clipboard.GetText());
    });

    [Fact]
    public void HelpOpensTheHelpPdfInTheViewer() => Ui.Run(ui =>
    {
        ui.Click("目次");
        // Waits up to 10 seconds (50 polls of 200 ms) for the viewer process, then kills it;
        // Single fails if none or several are running.
        for (int i = 0; i < 50 && Process.GetProcessesByName("mupdf-x11").Length == 0; i++) Thread.Sleep(200);
        Process.GetProcessesByName("mupdf-x11").Single().Kill();
    });

    [Fact]
    public void DebugWindowLogsEveryCommandAndOpensAnewAfterClosing() => Ui.Run(ui =>
    {
        ui.Click("デバッグ画面");
        FormDebug debug = Application.OpenForms.OfType<FormDebug>().Single();
        ui.Click("KIHON");
        Assert.EndsWith("ultraToolbarsManager1_ToolClick  -  KIHON", (string)Ui.Find<ListBox>(debug).Items.Cast<object>().Last());
        debug.Close();
        ui.Click("デバッグ画面");
        // Closing the debug window does not stop a later click from showing one again.
        Assert.True(Application.OpenForms.OfType<FormDebug>().Single().Visible);
    });

    [Fact]
    public void RowDataMonitorFollowsTheCurrentRow() => Ui.Run(ui =>
    {
        ui.Gifts();
        ui.Click("RowDataMonitor");
        ListBox values = Ui.Find<ListBox>(Application.OpenForms.OfType<RowDebugForm>().Single());
        Assert.Contains("受贈者 = A", values.Items.Cast<string>());
        ui.Click("M次へ");
        Assert.Contains("受贈者 = B", values.Items.Cast<string>());
    });

    [Fact]
    public void DbDataCreateAddsRowsToTheChosenTable() => Ui.Run(ui =>
    {
        FormMDIBase form = ui.Gifts();
        ui.Answer(f => { Ui.Find<ComboBox>(f).Text = "KZYUZO1"; Ui.Find<NumericUpDown>(f).Value = 2; Ui.OK(f); });
        ui.Click("ＤＢデータ作成");
        // The two generated rows follow A, B and C, numbered 4 and 5.
        Assert.Equal("A B C 受贈者4 受贈者5", string.Join(" ", form.BindingSource.List.Cast<DataRowView>().Select(r => r["受贈者"])));
    });

    [Fact]
    public void TextOutputWritesTheFormsTableAndDataImportAddsItsRows() => Ui.Run(ui =>
    {
        FormMDIBase form = ui.Gifts();
        string file = Path.GetTempFileName() + ".txt";
        // Both dialogs get the same path, so the import reads back the three rows just written,
        // making six.
        ui.Answer(Ui.FileDialog(file), Ui.FileDialog(file));
        ui.Click("Tテキスト出力");
        Assert.Equal("F1\t受贈者\t贈与額 False\tA\t100 False\tB\t100 False\tC\t100", string.Join(" ", File.ReadAllLines(file)));
        ui.Click("Mデータ受入");
        Assert.Equal(6, form.BindingSource.Count);
    });
}
