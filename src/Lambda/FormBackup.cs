using System;
using System.IO;
using System.Windows.Forms;
using Hand.Fendevio.DialogOptionSetting;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// バックアップ（データフォルダ → バックアップフォルダ）とリストア（その逆）
    /// </summary>
    public class FormBackup : Form
    {
        public FormSearch SearchForm;
        public FormBackupLog BackupLogForm;
        private readonly MessageManager messageManager;
        private readonly bool isBackup;
        private readonly string from, to;
        private readonly Label labelCount = new Label { Text = "0 件" };
        private string[] files = new string[0];

        public FormBackup(LambdaDataManager dataManager_, MessageManager messageManager_, bool isBackup_)
        {
            this.messageManager = messageManager_;
            this.isBackup = isBackup_;
            this.from = isBackup_ ? FormOptionSetting.DataFolder : FormOptionSetting.BackupFolder;
            this.to = isBackup_ ? FormOptionSetting.BackupFolder : FormOptionSetting.DataFolder;
            Button buttonSelect = new Button { Text = "選択", AutoSize = true };
            Button buttonLog = new Button { Text = "ログ", AutoSize = true };
            buttonSelect.Click += (s, e) =>
            {
                this.SearchForm.Text = "データ選択";
                this.SearchForm.Folder = this.from;
                this.SearchForm.CheckUse = true;
                this.SearchForm.DataManager = dataManager_;
                if (this.SearchForm.ShowDialog(this) == DialogResult.OK)
                {
                    this.files = this.SearchForm.CheckedFiles;
                    this.labelCount.Text = this.files.Length + " 件";
                }
            };
            buttonLog.Click += (s, e) => this.BackupLogForm.ShowLog(this, this.LogFile);
            DialogLayout.Rows(this, "元", new Label { Text = this.from }, "先", new Label { Text = this.to }, "データ", this.labelCount);
            DialogLayout.Buttons(this, buttonSelect, buttonLog);
        }

        private string LogFile
        {
            get { return Path.Combine(FormOptionSetting.BackupFolder, "Backup.log"); }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (this.DialogResult != DialogResult.OK || this.files.Length == 0)
            {
                return;
            }
            Directory.CreateDirectory(this.to);
            Directory.CreateDirectory(FormOptionSetting.BackupFolder);
            foreach (string file in this.files)
            {
                File.Copy(file, Path.Combine(this.to, Path.GetFileName(file)), true);
                File.AppendAllText(this.LogFile, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t" + this.Text + "\t" + file + Environment.NewLine);
            }
            this.messageManager.MessageShow(this.isBackup ? "LAMBDA003" : "LAMBDA004");
        }
    }

    /// <summary>
    /// バックアップのログ
    /// </summary>
    public class FormBackupLog : Form
    {
        private readonly TextBox textLog = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

        public FormBackupLog()
        {
            this.Text = "バックアップログ";
            this.Size = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.textLog);
        }

        public void ShowLog(IWin32Window owner_, string file_)
        {
            this.textLog.Text = File.Exists(file_) ? File.ReadAllText(file_) : "";
            this.ShowDialog(owner_);
        }
    }
}
