/*
 * Stores the application options as four lines of a text file in the user's application-data
 * folder and edits them in a dialog. The values are loaded once into a static cache that the
 * static properties read by index. Closing the dialog with OK replaces the cache and rewrites the
 * file.
 */
namespace Hand.Fendevio.DialogOptionSetting;

// 設定（ユーザーのアプリケーションデータの Sozoku37/Option.txt）
public class FormOptionSetting : Form
{
    private static readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sozoku37");
    private static readonly string file = Path.Combine(folder, "Option.txt");
    private static readonly string[] labels = { "データフォルダ", "前年度データフォルダ", "バックアップフォルダ", "税理士名" };
    private static string[] values;
    private readonly TextBox[] boxes = labels.Select(l => new TextBox()).ToArray();

    public FormOptionSetting()
    {
        Text = "設定";
        DialogLayout.Rows(this, labels.Zip(boxes, (l, b) => new object[] { l, b }).SelectMany(o => o).ToArray());
        DialogLayout.Buttons(this);
        for (int i = 0; i < labels.Length; i++)
            boxes[i].Text = Values[i];
    }

    /// <summary>
    /// With no file, the defaults are the Data, Zen and Backup subfolders of the settings folder
    /// plus an empty tax accountant name. The line order follows labels.
    /// </summary>
    private static string[] Values => values ?? (values = File.Exists(file) ? File.ReadAllLines(file) : new[] { "Data", "Zen", "Backup" }.Select(f => Path.Combine(folder, f)).Concat(new[] { "" }).ToArray());
    public static string DataFolder => Values[0];
    public static string ZenDataFolder => Values[1];
    public static string BackupFolder => Values[2];
    public static string ZeirishiName => Values[3];

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);
        if (DialogResult != DialogResult.OK)
            return;
        // Replacing the cache makes the static properties return the new values at once, without
        // reading the file again.
        values = boxes.Select(b => b.Text).ToArray();
        Directory.CreateDirectory(folder);
        File.WriteAllLines(file, values);
    }
}
