using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// デバッグ用：選んだ表に件数分の行を作ります
    /// </summary>
    public class DebugDataCreateForm : Form
    {
        private readonly LambdaDataManager dataManager;
        private readonly ComboBox comboTable = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown numericCount = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 10 };

        public DebugDataCreateForm(LambdaDataManager dataManager_)
        {
            this.dataManager = dataManager_;
            this.Text = "ＤＢデータ作成";
            foreach (DataTable table in dataManager_.T.Tables)
            {
                this.comboTable.Items.Add(table.TableName);
            }
            this.comboTable.SelectedIndex = 0;
            DialogLayout.Rows(this, "テーブル", this.comboTable, "件数", this.numericCount);
            DialogLayout.Buttons(this);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (this.DialogResult != DialogResult.OK)
            {
                return;
            }
            DataTable table = this.dataManager.T.Tables[this.comboTable.Text];
            for (int i = 0; i < this.numericCount.Value; i++)
            {
                // 値は列名と行番号から作る
                int n = table.Rows.Count + 1;
                DataRow row = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    row[column] = column.DataType == typeof(string) ? column.ColumnName + n : column.DataType == typeof(bool) ? (object)false : n;
                }
                table.Rows.Add(row);
            }
        }
    }
}
