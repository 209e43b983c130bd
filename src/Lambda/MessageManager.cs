/*
 * Loads message texts from a tab-separated file beside the executable and shows them in message
 * boxes whose caption carries the id. It also opens Help.pdf with the platform's opener and reads
 * the license holder's name from the first line of License.dat.
 */
using System.Diagnostics;

namespace Hand.Fendevio.Lambda;

// メッセージ（ファイル：ID TAB 文言）
public class MessageManager
{
    private readonly Dictionary<string, string> messages;

    public MessageManager(string file_)
    {
        // Field 0 of each line becomes the id and field 1 the text, so a line with no tab throws,
        // and a repeated id makes ToDictionary throw.
        messages = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file_)).Select(l => l.Split('\t')).ToDictionary(m => m[0], m => m[1]);
    }

    /// <summary>
    /// An id missing from the file throws KeyNotFoundException.
    /// </summary>
    public DialogResult MessageShow(string id_, MessageBoxButtons buttons_ = MessageBoxButtons.OK) => MessageBox.Show(messages[id_], "相続税・贈与税 [" + id_ + "]", buttons_);

    public static void SimpleMessageShow(string title_, string caption_, string text_) => MessageBox.Show(caption_ + "\n\n" + text_, title_);
}

// ヘルプ（プログラムと同じフォルダの Help.pdf）
public static class ShowHelp
{
    public static void ShowPDFHelp(int page_)
    {
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help.pdf");
        // Mono の ShellExecute は文書を開けないので xdg-open で開く
        if (Environment.OSVersion.Platform == PlatformID.Unix)
            Process.Start("xdg-open", "\"" + file + "\"");
        else
            Process.Start(file);
    }
}

// ライセンス（License.dat の使用者）
public class LicenseDataManager
{
    private static readonly string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "License.dat");

    public string UserName => File.Exists(file) ? File.ReadAllLines(file)[0] : null;
}
