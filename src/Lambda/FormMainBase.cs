using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Hand.Fendevio.DialogOptionSetting;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// データを開いたときのバージョンアップ処理
    /// </summary>
    public enum OldTSetVersionUpType { 無し, 情報演算 }

    /// <summary>
    /// データ一覧の列設定
    /// </summary>
    public delegate void DataListColumnSet(UserControlDataList dataList_, bool checkUse_);

    /// <summary>
    /// メイン画面の基本クラス（MDI親）
    /// </summary>
    public class FormMainBase : Form
    {
        // 画面に結び付くツール（画面がないときは使用不可）
        private static readonly string[] formTools = { "最初", "前へ", "次へ", "最後", "データ一覧", "データ受入", "テキスト出力", "印刷プレビュー", "印字設定" };

        protected LambdaDataManager _dataManager;
        protected MessageManager messageManagerKobetu = new MessageManager("MessageKobetu.txt");
        protected MessageManager messageManagerLambda = new MessageManager("MessageLambda.txt");
        protected LicenseDataManager licenseDataManager = new LicenseDataManager();
        protected UltraToolbarsManager ultraToolbarsManager1;

        public FormMainBase()
        {
            this.IsMdiContainer = true;
            this.ultraToolbarsManager1 = new UltraToolbarsManager(this);
            this._dataManager = new LambdaDataManager(this.CreateData(), this.messageManagerKobetu);
            this._dataManager.ModifiedChanged += (s, e) => this.Text = this.Text.TrimEnd(' ', '*') + (this._dataManager.Modified ? " *" : "");
            this.MdiChildActivate += (s, e) => this.MenuEnableSet();
        }

        /// <summary>
        /// 新しい案件のデータ
        /// </summary>
        protected virtual DataSet CreateData() { return new DataSet(); }

        /// <summary>
        /// 帳票のツールか
        /// </summary>
        protected virtual bool IsTyohyo(string key_) { return false; }

        /// <summary>
        /// 帳票の画面を作ります
        /// </summary>
        protected virtual Form CreateTyohyo(string key_) { return null; }

        /// <summary>
        /// 共通のコマンド
        /// </summary>
        protected void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "新規作成":
                    this.CloseMdiChildren();
                    this._dataManager.New();
                    break;
                case "保存":
                    this._dataManager.Save();
                    break;
                default:
                    if (this.IsTyohyo(e.Tool.Key))
                    {
                        this.ShowTyohyo(e.Tool.Key);
                    }
                    break;
            }
        }

        /// <summary>
        /// 帳票を開くか、開いていればアクティブにします
        /// </summary>
        protected void ShowTyohyo(string key_)
        {
            Form form = this.MdiChildren.FirstOrDefault(f => f.Name.Split('_')[0] == key_);
            if (form == null)
            {
                form = this.CreateTyohyo(key_);
                form.Name = key_ + "_1";
                form.Text = this.ultraToolbarsManager1.Tools[key_].SharedProps.Caption;
                form.MdiParent = this;
                // タブ表示中は最大化して開く
                if (((StateButtonTool)this.ultraToolbarsManager1.Tools["タブ表示"]).Checked)
                {
                    form.WindowState = FormWindowState.Maximized;
                }
                form.Show();
            }
            form.Activate();
        }

        /// <summary>
        /// 入力中の画面が確定できないときは true（コマンドを実行しない）
        /// </summary>
        protected bool ultraToolbarsManager1_ToolClick_Check(string key_)
        {
            return this.IsNeedCheckProc(this.ActiveMdiChild);
        }

        /// <summary>
        /// 画面の入力内容が確定できないときは true
        /// </summary>
        protected bool IsNeedCheckProc(Form form_)
        {
            FormMDIBase mdi = form_ as FormMDIBase;
            if (mdi == null || mdi.Commit())
            {
                return false;
            }
            this.messageManagerLambda.MessageShow("LAMBDA001");
            return true;
        }

        protected bool FormOpenShowProc(FormSearch form_, string title_, string helpId_, DialogPropertyEdit propEditor_)
        {
            if (this.ShowSearch(form_, title_, propEditor_) != DialogResult.OK || form_.SelectedFile == null)
            {
                return false;
            }
            this.CloseMdiChildren();
            this._dataManager.Open(form_.SelectedFile);
            return true;
        }

        /// <summary>
        /// 選んだ案件を変換して新しい案件として保存します
        /// </summary>
        protected void FormKurikoshiShowProc(FormConvert form_, System.Action<DataSet> convert_, string title_, string helpId_, DialogPropertyEdit propEditor_)
        {
            if (this.ShowSearch(form_, title_, propEditor_) != DialogResult.OK)
            {
                return;
            }
            foreach (string file in form_.CheckedFiles)
            {
                DataSet ds = this._dataManager.Load(file);
                convert_(ds);
                LambdaDataManager.Save(ds, LambdaDataManager.NewFileName(FormOptionSetting.DataFolder));
            }
        }

        protected void FormBackUpShowProc(FormBackup form_, string title_)
        {
            form_.Text = title_;
            form_.ShowDialog(this);
        }

        /// <summary>
        /// 削除（チェックした案件）またはステータス変更（選択した案件）
        /// </summary>
        protected void DeleteStatusFormShowProc(FormSearch form_, DialogPropertyEdit propEditor_)
        {
            if (this.ShowSearch(form_, form_.Text, propEditor_) != DialogResult.OK)
            {
                return;
            }
            if (form_ is FormDelete)
            {
                string[] files = form_.CheckedFiles;
                if (files.Length > 0 && this.messageManagerLambda.MessageShow("LAMBDA002", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    foreach (string file in files)
                    {
                        File.Delete(file);
                    }
                }
            }
            else if (form_.SelectedFile != null)
            {
                form_.EditProperty(form_.SelectedFile);
            }
        }

        /// <summary>
        /// チェックした案件の税理士を設定の税理士名にします
        /// </summary>
        protected void ZeirishiIkkatuProc(FormSearch form_, DataListColumnSet columnSet_)
        {
            form_.CheckUse = true;
            columnSet_(form_.DataList, true);
            if (this.ShowSearch(form_, "税理士基本情報一括変更", null) != DialogResult.OK)
            {
                return;
            }
            foreach (string file in form_.CheckedFiles)
            {
                DataSet ds = this._dataManager.Load(file);
                ds.Tables["KIHON"].Rows[0]["税理士"] = FormOptionSetting.ZeirishiName;
                LambdaDataManager.Save(ds, file);
            }
        }

        protected void OptionFormShowProc(FormOptionSetting form_)
        {
            form_.ShowDialog(this);
        }

        private DialogResult ShowSearch(FormSearch form_, string title_, DialogPropertyEdit propEditor_)
        {
            form_.Text = title_;
            form_.PropertyEdit = propEditor_;
            form_.DataManager = this._dataManager;
            return form_.ShowDialog(this);
        }

        protected bool GetProcessSelectToolEnable(string key_, string formName_)
        {
            return formName_ != null || !formTools.Contains(key_.TrimStart('T', 'M'));
        }

        protected void MenuEnableSet()
        {
            string formName = this.ActiveMdiChild == null ? null : this.ActiveMdiChild.Name;
            foreach (ToolBase tool in this.ultraToolbarsManager1.Tools)
            {
                tool.SharedProps.Enabled = this.GetProcessSelectToolEnable(tool.Key, formName);
            }
        }

        protected void MdiChildAfterCloseProc()
        {
            this.MenuEnableSet();
        }

        protected void RedrawMDIChildren()
        {
            foreach (FormMDIBase mdi in this.MdiChildren.OfType<FormMDIBase>())
            {
                mdi.BindingSource.ResetBindings(false);
            }
        }

        protected void SetMenuList(string key_, string caption_)
        {
            this.ultraToolbarsManager1.Tools[key_].SharedProps.Caption = caption_;
        }

        private void CloseMdiChildren()
        {
            foreach (Form form in this.MdiChildren)
            {
                form.Close();
            }
        }
    }
}
