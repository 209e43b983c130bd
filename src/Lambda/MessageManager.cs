using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メッセージ（プログラムと同じフォルダのメッセージファイル：ID TAB 文言）
    /// </summary>
    public class MessageManager
    {
        private readonly Dictionary<string, string> messages = new Dictionary<string, string>();

        public MessageManager(string file_)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file_)))
            {
                string[] item = line.Split('\t');
                this.messages[item[0]] = item[1];
            }
        }

        public DialogResult MessageShow(string id_, MessageBoxButtons buttons_ = MessageBoxButtons.OK)
        {
            return MessageBox.Show(this.messages[id_], "相続税・贈与税 [" + id_ + "]", buttons_);
        }

        public static void SimpleMessageShow(string title_, string caption_, string text_)
        {
            MessageBox.Show(caption_ + Environment.NewLine + Environment.NewLine + text_, title_);
        }
    }

    /// <summary>
    /// ヘルプ（プログラムと同じフォルダの Help.pdf）
    /// </summary>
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

    /// <summary>
    /// ライセンス情報（プログラムと同じフォルダの License.dat の使用者）
    /// </summary>
    public class LicenseDataManager
    {
        private static readonly string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "License.dat");

        public string UserName
        {
            get { return File.Exists(file) ? File.ReadAllLines(file)[0] : null; }
        }
    }
}
