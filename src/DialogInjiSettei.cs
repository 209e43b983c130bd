using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.InjiSetteiCtrl
{
    /// <summary>
    /// 印字設定：税ごとに税理士名を印字するか（案件の KIHON に保存）
    /// </summary>
    public class DialogInjiSettei : Form
    {
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
        private readonly DataRow kihon;

        public DialogInjiSettei(LambdaDataManager dataManager_)
        {
            this.Text = "印字設定";
            this.kihon = dataManager_.T.Tables["KIHON"].Rows[0];
            foreach (string tax in new[] { "相続税", "贈与税" })
            {
                TabPage page = new TabPage(tax) { Name = tax };
                page.Controls.Add(new CheckBox { Text = "税理士名を印字する", AutoSize = true, Left = 12, Top = 12, Checked = true.Equals(this.kihon["印字" + tax]) });
                this.tabControl.TabPages.Add(page);
            }
            this.Controls.Add(this.tabControl);
            DialogLayout.Buttons(this);
            this.ClientSize = new System.Drawing.Size(360, 160);
        }

        public string DefaultTab { get; set; }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            this.tabControl.SelectedTab = this.tabControl.TabPages[this.DefaultTab];
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (this.DialogResult == DialogResult.OK)
            {
                foreach (TabPage page in this.tabControl.TabPages)
                {
                    this.kihon["印字" + page.Name] = ((CheckBox)page.Controls[0]).Checked;
                }
            }
        }
    }
}
