using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 帳票の画面（MDI子）：案件の表を一覧で入力します
    /// </summary>
    public class FormMDIBase : Form
    {
        public readonly BindingSource BindingSource = new BindingSource();
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill };

        public FormMDIBase(LambdaDataManager dataManager_, string table_)
        {
            this.BindingSource.DataSource = dataManager_.T;
            this.BindingSource.DataMember = table_;
            this.grid.DataSource = this.BindingSource;
            // 確定できない値はセルに残し、Commit で false を返す
            this.grid.DataError += (s, e) => e.ThrowException = false;
            this.Controls.Add(this.grid);
        }

        /// <summary>
        /// 入力中の値を確定します（できないときは false）
        /// </summary>
        public bool Commit()
        {
            try
            {
                if (!this.grid.EndEdit())
                {
                    return false;
                }
                this.BindingSource.EndEdit();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
