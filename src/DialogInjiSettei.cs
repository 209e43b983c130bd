/*
 * Lets the user choose, for each tax, whether the tax accountant's name is printed, by editing the
 * open case's KIHON row in place. Each tab holds one check box tied by the tab name to the column
 * 印字 + tab name. Values are written back only when the dialog closes with OK.
 */
namespace Hand.Fendevio.InjiSetteiCtrl;

// 印字設定：税ごとに税理士名を印字するか（案件の KIHON）
public class DialogInjiSettei : Form
{
    private readonly TabControl tabControl = new() { Dock = DockStyle.Fill };
    private readonly DataRow kihon;

    public DialogInjiSettei(LambdaDataManager dataManager_)
    {
        Text = "印字設定";
        kihon = dataManager_.T.Tables["KIHON"].Rows[0];
        foreach (string tax in new[] { "相続税", "贈与税" })
        {
            tabControl.TabPages.Add(tax, tax);
            // true.Equals leaves the box unchecked when the column holds DBNull, instead of
            // throwing.
            tabControl.TabPages[tax].Controls.Add(new CheckBox { Text = "税理士名を印字する", AutoSize = true, Left = 12, Top = 12, Checked = true.Equals(kihon["印字" + tax]) });
        }
        Controls.Add(tabControl);
        DialogLayout.Buttons(this);
    }

    public string DefaultTab;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // DefaultTab is a tab key, 相続税 or 贈与税, and picks the page shown first.
        tabControl.SelectedTab = tabControl.TabPages[DefaultTab];
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);
        if (DialogResult != DialogResult.OK)
            return;
        foreach (TabPage page in tabControl.TabPages)
            kihon["印字" + page.Name] = ((CheckBox)page.Controls[0]).Checked;
    }
}
