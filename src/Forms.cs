/*
 * Holds the entry point and several windows of the main program: a ledger form that switches
 * between the DB.補助台帳 tables by tab, a monitor that lists the current row of the active form, and
 * a version dialog. The ledger form and the monitor both work through FormMDIBase's BindingSource.
 */
namespace Hand.Fendevio.Sozok37;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        // Building FormMain creates a new DB case, so the program starts with a fresh, unsaved
        // case.
        Application.Run(new FormMain());
    }
}

// 補助台帳：タブごとの台帳
public class Table_HHZ000 : FormMDIBase
{
    private readonly TabControl tabControl = new() { Dock = DockStyle.Top, Height = 24 };

    /// <summary>
    /// Starts bound to the first ledger table, which matches the first tab, selected at start.
    /// </summary>
    public Table_HHZ000(LambdaDataManager dataManager_) : base(dataManager_, DB.補助台帳[0])
    {
        foreach (string table in DB.補助台帳)
            tabControl.TabPages.Add(DB.名称[table]);
        // Tabs are added in DB.補助台帳 order, so tab index i maps to 補助台帳[i]. Changing DataMember
        // rebinds the same grid to that table.
        tabControl.SelectedIndexChanged += (s, e) => BindingSource.DataMember = DB.補助台帳[SelectedTabIndex];
        Controls.Add(tabControl);
    }

    public int SelectedTabIndex => tabControl.SelectedIndex;
}

// 帳票の現在行の列の値
public class RowDebugForm : Form
{
    private readonly ListBox listBox = new() { Dock = DockStyle.Fill };
    private readonly BindingSource bindingSource;

    public RowDebugForm(FormMain formMain_)
    {
        Text = "RowDataMonitor - " + formMain_.ActiveMdiChild.Text;
        // The active MDI child must be a FormMDIBase. The monitor follows its live BindingSource
        // rather than a copy of the row.
        bindingSource = ((FormMDIBase)formMain_.ActiveMdiChild).BindingSource;
        bindingSource.CurrentItemChanged += ShowRow;
        Controls.Add(listBox);
        // Called once directly so the list is filled before the first current-item change.
        ShowRow(null, null);
    }

    private void ShowRow(object sender, EventArgs e)
    {
        listBox.Items.Clear();
        // With no current row the list stays empty.
        if (bindingSource.Current is DataRowView row)
            foreach (DataColumn column in row.Row.Table.Columns)
                listBox.Items.Add(column.ColumnName + " = " + row[column.ColumnName]);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Unhooking stops the still-open form's BindingSource from calling into this closed
        // window.
        bindingSource.CurrentItemChanged -= ShowRow;
        base.OnFormClosed(e);
    }
}

public class FormVersionInfo : Form
{
    private readonly Label label = new() { Dock = DockStyle.Fill, Padding = new Padding(12) };

    public FormVersionInfo(LambdaDataManager dataManager_)
    {
        Text = "バージョン情報";
        Controls.Add(label);
        DialogLayout.Buttons(this);
    }

    public LicenseDataManager LicenseDataManager;
    public static string ProgramVersion => Version(typeof(FormMain));
    public static string LambdaDLLVersion => Version(typeof(FormMainBase));
    public static string PrintDLLVersion => Version(typeof(PrintSozoku));
    public static string DenshiMasterDLLVersion => Version(typeof(DB));
    public static string FendevioCommonDLLVersion => Version(typeof(MessageManager));

    /// <summary>
    /// Each version is the one of the assembly that defines the given type.
    /// </summary>
    private static string Version(Type type_) => type_.Assembly.GetName().Version.ToString();

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // LicenseDataManager must be assigned before the dialog loads; a null UserName is shown as
        // 未登録.
        label.Text = "相続税・贈与税申告 Sozoku37\n\nSozoku37.exe " + ProgramVersion + "\nLambda " + LambdaDLLVersion + "\nPrint " + PrintDLLVersion +
            "\nDenshiMaster " + DenshiMasterDLLVersion + "\nFendevioCommon " + FendevioCommonDLLVersion + "\n\n使用者：" + (LicenseDataManager.UserName ?? "未登録");
    }
}
