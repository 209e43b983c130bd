/*
 * Debug dialog that, when closed with OK, fills a chosen table of the open case with between 1 and
 * 1000 generated rows. Each value comes from the column's type, the column name and a running row
 * number.
 */
namespace Hand.Fendevio.Lambda.Controls;

// デバッグ用：選んだ表に件数分の行を作る
public class DebugDataCreateForm : Form
{
    private readonly LambdaDataManager dataManager;
    private readonly ComboBox comboTable = new() { DropDownStyle = ComboBoxStyle.DropDownList };
    private readonly NumericUpDown numericCount = new() { Minimum = 1, Maximum = 1000, Value = 10 };

    public DebugDataCreateForm(LambdaDataManager dataManager_)
    {
        dataManager = dataManager_;
        Text = "ＤＢデータ作成";
        comboTable.Items.AddRange(dataManager_.T.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray());
        comboTable.SelectedIndex = 0;
        DialogLayout.Rows(this, "テーブル", comboTable, "件数", numericCount);
        DialogLayout.Buttons(this);
    }

    // 値は列名と行番号から作る
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);
        if (DialogResult != DialogResult.OK)
            return;
        DataTable table = dataManager.T.Tables[comboTable.Text];
        for (int i = 0; i < numericCount.Value; i++)
        {
            // n continues from the current row count. With 2 rows already present and a count of
            // 2, the new rows are numbered 3 and 4, for example 名称3 with 金額 3.
            int n = table.Rows.Count + 1;
            // The rows go straight into T, so the row handlers mark the case modified.
            table.Rows.Add(table.Columns.Cast<DataColumn>().Select(c => c.DataType == typeof(string) ? c.ColumnName + n : c.DataType == typeof(bool) ? (object)false : n).ToArray());
        }
    }
}
