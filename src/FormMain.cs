/*
 * Routes each toolbar tool key of the main MDI window to a dialog, print job, record navigation or
 * diagnostic action. Before the key-specific switch, ToolClick runs a gate check, a tab-mode
 * guard, the base handler, post-save messages and a recalculation. The flags throughToolClick,
 * isTyohyoShowing, isDataSelecting and isItiranClick are shared with other handlers; ToolClick
 * saves isTyohyoShowing and restores it in finally. The static PrintSozoku.IsActived flag stops
 * print jobs from overlapping. InjiSetteiDialogShow is called directly and is also hooked to the
 * preview dialog's option button, and Before_Open shows warnings after data is opened.
 */
using System;
using System.Windows.Forms;
using System.Management;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.DataManager;
using Hand.Fendevio.DialogOptionSetting;
using Hand.Fendevio.InjiSetteiCtrl;
using Hand.Fendevio.Sozok37.FormDebug;

namespace Hand.Fendevio.Sozok37
{
    public partial class FormMain : FormMainBase
    {
        /// <summary>
        /// ツールバークリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraToolbarsManager1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The タブ表示 branch sets this flag just before it flips the button's Checked state
            // itself. The next ToolClick then returns here and clears the flag, so exactly one
            // click is swallowed.
            if (throughToolClick)
            {
                throughToolClick = false;
                return;
            }

            // Keeps the incoming value so the finally block can put it back, whatever the branches
            // below set it to.
            bool isItiran = isTyohyoShowing;
            // The finally block resets the cursor on every exit, including the early returns
            // inside this try.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.formDebug.EventLogAdd("ultraToolbarsManager1_ToolClick  -  " + e.Tool.Key);

                // Tally tools skip the gate check. Any other key is stopped when
                // ultraToolbarsManager1_ToolClick_Check returns true, so neither the base handler
                // nor the switch runs for it.
                if (IsTyohyo(e.Tool.Key))
                {
                    // 集計用のツールの場合
                    this.isTyohyoShowing = true;
                }
                else if (ultraToolbarsManager1_ToolClick_Check(e.Tool.Key))
                {
                    return;
                }

                // Tab mode can't be toggled while any MDI child is open. The code shows a message,
                // arms throughToolClick, puts the button's Checked state back and returns before
                // the base handler.
                if (e.Tool.Key == "タブ表示" && this.MdiChildren.Length != 0)
                {
                    this.messageManagerKobetu.MessageShow("SOZOKI055");
                    this.throughToolClick = true;
                    ((Infragistics.Win.UltraWinToolbars.StateButtonTool)e.Tool).Checked = !((Infragistics.Win.UltraWinToolbars.StateButtonTool)e.Tool).Checked;
                    return;
                }

                // The base handler runs for every key that gets past the guards above. It runs
                // before the key-specific work below, so the save message and the recalculation
                // come after it.
                base.ultraToolbarsManager1_ToolClick(sender, e);

                // 「保存」が押された時に処理を実行する。
                if (e.Tool.Key == "保存")
                {
                    // Runs only for 保存, after the base handler has had its turn.
                    ShowMessageAfterSave();
                }

                // OCR印刷のとき事前に再計算する
                if (e.Tool.Key == "OCR印刷（相続税）" ||
                    e.Tool.Key == "OCR印刷（贈与税）" ||
                    e.Tool.Key == "遺産分割協議書印刷")
                {
                    // Recalculates before the print branch in the switch so these forms print
                    // current values. This happens even when the gift-tax row checks later cancel
                    // the print.
                    RecalculationProc();
                }

                // A key with no matching case does nothing here and goes straight on to
                // MdiChildAfterCloseProc.
                switch (e.Tool.Key)
                {
                    case "新規作成":
                        this.ShowKihonJohoTable();
                        break;

                    case "開く":
                        using (FormOpen formOpen = new FormOpen())
                        using (DialogPropertyEdit propEditor = new DialogPropertyEdit())
                        {
                            // The version-up type is set before the open proc uses it. データ変換 sets
                            // 無し, and 修正申告データ作成 leaves whatever value is already there.
                            _dataManager.OldTSetVersionUpType = Hand.Fendevio.Lambda.OldTSetVersionUpType.情報演算;
                            // Only a successful open shows the basic info table and then runs the
                            // post-open warnings. Before_Open's return value is discarded.
                            if (base.FormOpenShowProc(formOpen, "データを開く", "02", propEditor))
                            {
                                this.ShowKihonJohoTable();
                                this.Before_Open();
                            }
                        }
                        break;

                    case "データ変換":
                        using (FormConvert formConvert = new FormConvert(ConvertType.変換))
                        using (DialogPropertyEdit propEditor = new DialogPropertyEdit())
                        {
                            _dataManager.OldTSetVersionUpType = OldTSetVersionUpType.無し;
                            // The ConvertMain.NewHenkan delegate and the "04-3" code are passed
                            // through to the base carry-over proc together with the convert form.
                            base.FormKurikoshiShowProc(formConvert, ConvertMain.NewHenkan, "前年度データ読込", "04-3", propEditor);
                        }
                        break;

                    case "修正申告データ作成":
                        using (FormConvert formConvert = new FormConvert(ConvertType.修正))
                        using (DialogPropertyEdit propEditor = new DialogPropertyEdit())
                        {
                            // Shares the carry-over proc with データ変換 but passes ConvertMain.Syusei
                            // and its own title and code.
                            base.FormKurikoshiShowProc(formConvert, ConvertMain.Syusei, "修正申告データ作成", "04-4", propEditor);
                        }
                        break;

                    case "バックアップ":
                        // The third constructor argument is true here for backup and false in the
                        // リストア case. Either way the search and log forms are attached before the
                        // show proc and disposed with it.
                        using (FormBackup formBackup = new FormBackup(this._dataManager, this.messageManagerLambda, true))
                        using (FormSearch formSearch = new FormSearch())
                        using (FormBackupLog formBackupLog = new FormBackupLog())
                        {
                            formBackup.SearchForm = formSearch;
                            formBackup.BackupLogForm = formBackupLog;
                            FormBackUpShowProc(formBackup, "バックアップ");
                        }
                        break;

                    case "リストア":
                        using (FormBackup formBackup = new FormBackup(this._dataManager, this.messageManagerLambda, false))
                        using (FormSearch formSearch = new FormSearch())
                        using (FormBackupLog formBackupLog = new FormBackupLog())
                        {
                            formBackup.SearchForm = formSearch;
                            formBackup.BackupLogForm = formBackupLog;
                            FormBackUpShowProc(formBackup, "リストア");
                        }
                        break;

                    case "削除":
                        using (FormDelete formDel = new FormDelete())
                        using (DialogPropertyEdit propEditor = new DialogPropertyEdit())
                        {
                            // Delete and status change share DeleteStatusFormShowProc and differ
                            // only in the form passed in.
                            base.DeleteStatusFormShowProc(formDel, propEditor);
                        }
                        break;

                    case "ステータス変更":
                        using (FormStatusEdit formStatusEdit = new FormStatusEdit())
                        using (DialogPropertyEdit propEditor = new DialogPropertyEdit())
                        {
                            base.DeleteStatusFormShowProc(formStatusEdit, propEditor);
                        }
                        break;

                    case "税理士基本情報一括変更":
                        using (FormSearch formSearch = new FormSearch())
                        {
                            // The column-setup callback passed here is the empty method at the end
                            // of this class.
                            base.ZeirishiIkkatuProc(formSearch, formZeirishiIkkatu_DataListColumnSet);
                        }
                        break;

                    case "白紙印刷":
                    case "OCR印刷（相続税）":
                    case "OCR印刷（贈与税）":
                    case "遺産分割協議書印刷":

                        // Gift-tax OCR needs at least one KZYUZO1 row, and at least one row whose
                        // F1 column is false. Each failed check shows its own message and leaves
                        // the case through break.
                        if (e.Tool.Key == "OCR印刷（贈与税）")
                        {
                            if ((this._dataManager.T as DB).KZYUZO1.Rows.Count < 1)
                            {
                                this.messageManagerKobetu.MessageShow("SOZOKI044");
                                break;
                            }
                            if ((this._dataManager.T as DB).KZYUZO1.Select("F1=false").Length < 1)
                            {
                                this.messageManagerKobetu.MessageShow("SOZOKI103");
                                break;
                            }
                        }
                        //印刷中はしないのが決まり
                        if (PrintSozoku.IsActived)
                        {
                            break;
                        }
                        PrintSozoku.IsActived = true;
                        try
                        {
                            PrintSozoku printSozoku = new PrintSozoku(this._dataManager);
                            printSozoku.MainForm = this;

                            // Each of the three keys matches exactly one of these calls. 白紙印刷 runs
                            // Hakushi alone.
                            if (e.Tool.Key == "白紙印刷")
                            {
                                printSozoku.Hakushi();
                            }
                            if (e.Tool.Key == "OCR印刷（相続税）" || e.Tool.Key == "OCR印刷（贈与税）")
                            {
                                printSozoku.OCR(e.Tool.Key);
                            }
                            if (e.Tool.Key == "遺産分割協議書印刷")
                            {
                                printSozoku.Isanbu();
                            }
                        }
                        finally
                        {
                            PrintSozoku.IsActived = false;
                        }
                        break;

                    case "印刷プレビュー":
                        //印刷中はしないのが決まり
                        if (PrintSozoku.IsActived)
                        {
                            break;
                        }
                        PrintSozoku.IsActived = true;
                        try
                        {
                            PrintSozoku printSozoku = new PrintSozoku(this._dataManager);
                            printSozoku.MainForm = this;

                            // The preview's second option button is enabled only when the 印字設定
                            // tool is enabled for the active child. Its click opens the same print
                            // settings dialog as the toolbar.
                            printSozoku.IsOption2 = GetProcessSelectToolEnable("印字設定", base.ActiveMdiChild.Name);
                            printSozoku.Option2_Click += new PrintPreviewDialog.EventHandlerButtonClick(this.InjiSetteiDialogShow);

                            // The part of the active child's name before the first '_' is its form
                            // id. The switch below turns it into the id of the page now on screen,
                            // and an unmatched id is previewed as it is.
                            string[] tmpKey = base.ActiveMdiChild.Name.Split('_');
                            switch (tmpKey[0])
                            {
                                case "KZTPS1": //訂正
                                case "KZTPS2":
                                case "KZTPZ1":
                                case "KZTPZ2":
                                    // Stays -1 when the child has no TabControl, and the id is
                                    // then left unchanged.
                                    int selectTab = -1;
                                    foreach (Control cControl in base.ActiveMdiChild.Controls)
                                    {
                                        if (cControl is TabControl)
                                        {
                                            selectTab = ((TabControl)cControl).SelectedIndex;
                                            break;
                                        }
                                    }
                                    if (selectTab > 0)
                                    {
                                        // Only tabs after the first change the id. For example,
                                        // "KZTPS1" with tab index 2 gives "KZT" + "S1" + "3" =
                                        // "KZTS13", while index 0 keeps "KZTPS1".
                                        tmpKey[0] = "KZT" + tmpKey[0].Substring(4, 2) + (selectTab + 1).ToString();
                                    }
                                    break;
                                case "Z00000"://様式
                                    string strTabName = string.Empty;
                                    foreach (Control cControl in base.ActiveMdiChild.Controls)
                                    {
                                        if (cControl is Infragistics.Win.UltraWinTabControl.UltraTabControl)
                                        {
                                            // The selected tab's caption picks the page id. A
                                            // caption not listed below leaves "Z00000".
                                            strTabName = ((Infragistics.Win.UltraWinTabControl.UltraTabControl)cControl).SelectedTab.Text;
                                            break;
                                        }
                                    }
                                    switch (strTabName)
                                    {
                                        case "第一表":
                                            tmpKey[0] = "KSA010";
                                            break;
                                        case "第一表の二":
                                            tmpKey[0] = "KSA011";
                                            break;
                                        case "第二表":
                                            tmpKey[0] = "KSA020";
                                            break;
                                        case "送信票":
                                            tmpKey[0] = "TEA065";
                                            break;
                                    }
                                    break;

                                case "HHZ000": //補助台帳
                                    // Tab indices 0 to 8 map to their page ids. Any other index
                                    // leaves "HHZ000".
                                    switch ((base.ActiveMdiChild as Table_HHZ000).SelectedTabIndex)
                                    {
                                        case 0:
                                            tmpKey[0] = "HHZ010";
                                            break;
                                        case 1:
                                            tmpKey[0] = "HHZ012";
                                            break;
                                        case 2:
                                            tmpKey[0] = "HHZ020";
                                            break;
                                        case 3:
                                            tmpKey[0] = "HHZ030";
                                            break;
                                        case 4:
                                            tmpKey[0] = "HHZ040";
                                            break;
                                        case 5:
                                            tmpKey[0] = "HHZ050";
                                            break;
                                        case 6:
                                            tmpKey[0] = "HHZ060";
                                            break;
                                        case 7:
                                            tmpKey[0] = "HHZ070";
                                            break;
                                        case 8:
                                            tmpKey[0] = "HHZ080";
                                            break;
                                    }
                                    break;
                            }

                            printSozoku.Preview(tmpKey[0], -1);
                        }
                        finally
                        {
                            PrintSozoku.IsActived = false;
                            // Menus are refreshed after every preview, including a failed one,
                            // because this runs in finally.
                            SetMenuList("MYNUM", "マイナンバー");
                            MenuEnableSet();
                        }
                        break;

                    case "印字設定":
                        // The dialog picks its own tab from the active child's name. The MDI
                        // children are redrawn only when it returns OK.
                        string strId = base.ActiveMdiChild.Name.Split('_')[0];
                        if (this.InjiSetteiDialogShow(null, strId))
                        {
                            this.RedrawMDIChildren();
                        }
                        break;

                    case "設定":
                        using (FormOptionSetting formOption = new FormOptionSetting())
                        {
                            this.OptionFormShowProc(formOption);
                        }
                        break;

                    case "バージョン情報":
                        using (FormVersionInfo formVersionInfo = new FormVersionInfo(this._dataManager))
                        {
                            formVersionInfo.LicenseDataManager = this.licenseDataManager;
                            formVersionInfo.ShowDialog();
                        }
                        break;

                    case "T最初":
                    case "M最初":
                        // The T and M keys share one branch. Navigation runs only when
                        // IsNeedCheckProc reports no pending check, and only for a FormMDIBase
                        // child.
                        if (!IsNeedCheckProc(base.ActiveMdiChild))
                        {
                            if (base.ActiveMdiChild != null && base.ActiveMdiChild is FormMDIBase)
                            {
                                SozokDataListEdit(base.ActiveMdiChild as FormMDIBase, SozokCommonCls.SOZOKEditType.最初);
                            }
                        }
                        break;

                    case "T前へ":
                    case "M前へ":
                        if (!IsNeedCheckProc(base.ActiveMdiChild))
                        {
                            if (base.ActiveMdiChild != null && base.ActiveMdiChild is FormMDIBase)
                            {
                                SozokDataListEdit(base.ActiveMdiChild as FormMDIBase, SozokCommonCls.SOZOKEditType.前へ);
                            }
                        }
                        break;

                    case "T次へ":
                    case "M次へ":
                        if (!IsNeedCheckProc(base.ActiveMdiChild))
                        {
                            if (base.ActiveMdiChild != null && base.ActiveMdiChild is FormMDIBase)
                            {
                                SozokDataListEdit(base.ActiveMdiChild as FormMDIBase, SozokCommonCls.SOZOKEditType.次へ);
                            }
                        }
                        break;

                    case "T最後":
                    case "M最後":
                        if (!IsNeedCheckProc(base.ActiveMdiChild))
                        {
                            if (base.ActiveMdiChild != null && base.ActiveMdiChild is FormMDIBase)
                            {
                                SozokDataListEdit(base.ActiveMdiChild as FormMDIBase, SozokCommonCls.SOZOKEditType.最後);
                            }
                        }
                        break;

                    case "Tデータ一覧":
                    case "Mデータ一覧":
                        if (base.ActiveMdiChild != null && base.ActiveMdiChild is FormMDIBase)
                        {
                            // データ一覧を表示（表示中フラグをON）
                            this.isTyohyoShowing = true;
                            // Both flags stay on only while the list is shown, and the inner
                            // finally turns them off. The outer finally then restores
                            // isTyohyoShowing to the value saved on entry.
                            this.isDataSelecting = true;
                            try
                            {
                                this.SozokDataListEdit(base.ActiveMdiChild as FormMDIBase, SozokCommonCls.SOZOKEditType.データ一覧);
                            }
                            finally
                            {
                                this.isTyohyoShowing = false;
                                this.isDataSelecting = false;
                            }
                        }
                        break;

                    case "Mテキスト出力":
                    case "Tテキスト出力":
                    case "Mデータ受入":
                    case "Tデータ受入":
                        if (base.ActiveMdiChild != null && base.ActiveMdiChild is FormMDIBase)
                        {
                            // The subform is picked by the tool's caption, not its key, in
                            // ShowSubFormControl.
                            this.ShowSubFormControl(base.ActiveMdiChild as FormMDIBase, e);
                        }
                        break;

                    case "RowDataMonitor":
                        if (base.ActiveMdiChild != null && base.ActiveMdiChild is FormMDIBase)
                        {
                            // The monitor window is modeless and is not disposed here.
                            RowDebugForm m = new RowDebugForm(this);
                            m.Show();
                        }
                        break;

                    case "ＤＢデータ作成":
                        using(Hand.Fendevio.Lambda.Controls.DebugDataCreateForm d=new Hand.Fendevio.Lambda.Controls.DebugDataCreateForm(this._dataManager))
                        {
                            // Children are redrawn after the modal creation dialog closes, so they
                            // show any rows it created.
                            d.ShowDialog();
                            this.RedrawMDIChildren();
                        }
                        break;

                    case "デバッグ画面":
                        // A closed debug form is disposed, so a new one is built before it is
                        // shown again.
                        if (this.formDebug.IsDisposed == true)
                            this.formDebug = new FormDebug.FormDebug();
                        this.formDebug.Show();
                        break;

                    case "SystemInfo":
                        // Builds "name,value" lines for component versions, then for the OS and
                        // runtime, then for processors, screen and DPI, with blank lines between
                        // the groups.
                        string systemInfo = "Sozoku37.exe" + "," + FormVersionInfo.ProgramVersion + Environment.NewLine;
                        systemInfo += "Lambda.dll" + "," + FormVersionInfo.LambdaDLLVersion + Environment.NewLine;
                        systemInfo += "Print.dll" + "," + FormVersionInfo.PrintDLLVersion + Environment.NewLine;
                        systemInfo += "DenshiMaster.dll" + "," + FormVersionInfo.DenshiMasterDLLVersion + Environment.NewLine;
                        systemInfo += "FendevioCommon.dll" + "," + FormVersionInfo.FendevioCommonDLLVersion + Environment.NewLine;
                        systemInfo += Environment.NewLine;
                        systemInfo += "Windows" + "," + Environment.OSVersion.VersionString + Environment.NewLine;
                        systemInfo += ".Net Framework" + "," + Environment.Version.ToString() + Environment.NewLine;
                        systemInfo += Environment.NewLine;
                        // Adds one Name and MaxClockSpeed pair for each Win32_Processor instance
                        // that WMI returns.
                        ManagementClass mc = new ManagementClass("Win32_Processor");
                        foreach (ManagementObject item in mc.GetInstances())
                        {
                            systemInfo += "Processor Name" + "," + item["Name"].ToString() + Environment.NewLine;
                            systemInfo += "Processor ClockSpeed" + "," + item["MaxClockSpeed"].ToString() + Environment.NewLine;
                        }
                        systemInfo += Environment.NewLine;
                        systemInfo += "Resolution" + "," + System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width.ToString() + "×" + System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height.ToString() + Environment.NewLine;
                        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(this.Handle))
                            systemInfo += "DPI" + "," + graphics.DpiX.ToString();
                        // The clipboard gets the same text on one line, with each newline replaced
                        // by "&br;". The message box shows the multi-line form.
                        Clipboard.SetText(systemInfo.Replace(Environment.NewLine, "&br;"));
                        MessageManager.SimpleMessageShow("システム情報", "システム情報", systemInfo);
                        break;

                    #region 目次

                    case "目次":
                        ShowHelp.ShowPDFHelp(0);

                        break;

                    #endregion

                }

                // Runs after every switch case that completes without an exception or a return.
                base.MdiChildAfterCloseProc();
            }
            catch (Exception ex) { MessageManager.SimpleMessageShow("エラー", e.Tool.Key, ex.Message); }
            finally
            {

                // Restores the tally flag saved on entry and clears isItiranClick after every
                // click, including guarded or failed ones.
                this.isTyohyoShowing = isItiran;
                this.isItiranClick = false;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 一覧表示プロセス   F8と集計用の一覧に対応
        /// </summary>
        public void Itiran_Show()
        {
            try
            {
                // Does the same work as the データ一覧 toolbar case but with its own error handler.
                // Afterwards isTyohyoShowing is always false, not a restored earlier value.
                if (base.ActiveMdiChild != null && base.ActiveMdiChild is FormMDIBase)
                {
                    this.isTyohyoShowing = true;
                    this.isDataSelecting = true;
                    try
                    {
                        SozokDataListEdit(base.ActiveMdiChild as FormMDIBase, SozokCommonCls.SOZOKEditType.データ一覧);
                    }
                    finally
                    {
                        this.isTyohyoShowing = false;
                        this.isDataSelecting = false;
                    }
                }
            }
            catch (Exception ex) { MessageManager.SimpleMessageShow("エラー", "データ一覧", ex.Message); }
        }

        private void ultraToolbarsManager1_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
        {
        }

        /// <summary>
        /// 印字設定ダイアログを表示します
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="id_"></param>
        /// <returns></returns>
        private bool InjiSetteiDialogShow(object sender, string id_)
        {
            // The signature matches the preview dialog's button delegate, so this method serves
            // both the toolbar case and Option2_Click. The tab comes from the active MDI child's
            // name prefix, and the result is true only when the dialog closes with OK.
            using (DialogInjiSettei dialogInjiSettei = new DialogInjiSettei(this._dataManager))
            {
                string[] tmpKey = base.ActiveMdiChild.Name.Split('_');
                // 贈与税の画面の場合は贈与税タブを開く。
                if (tmpKey[0] == "Z00000" ||
                    tmpKey[0] == "KSB010" ||
                    tmpKey[0] == "KZDIRZ" ||
                    tmpKey[0] == "KZTPZ1" || tmpKey[0] == "KZTPZ2" ||
                    tmpKey[0] == "KZYUZO")
                {
                    dialogInjiSettei.DefaultTab = "贈与税";
                }
                else
                {
                    dialogInjiSettei.DefaultTab = "相続税";
                }

                return dialogInjiSettei.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// データを開いた後、入力内容のチェックメッセージを表示します
        /// </summary>
        /// <returns>常にfalse</returns>
        private bool Before_Open()
        {
            // Each range check below is independent, so opening one file can show several warning
            // messages one after another.
            if ((this._dataManager["S11F21_T_1_1_2"].C > 330) || (this._dataManager["S11F21_T_1_1_8"].C > 400) || this._dataManager["S11F21_T_1_1_6"].C > 200)
            {
                this._dataManager.MessageManKobetu.MessageShow("SOZOKI024");
            }

            if (this._dataManager["S11F30_T_1_2_1"].C > 1000000000)
            {
                this._dataManager.MessageManKobetu.MessageShow("SOZOKI025");
            }

            if (CalculateCommon.IsS11F10_TyoseiGendoOver(this._dataManager, this))
            {
                this._dataManager.MessageManKobetu.MessageShow("SOZOKI021");
            }

            // SOZOKI090 is shown only when both checks hold.
            if (SozokCommonCls.IsKakutei(this._dataManager) && CalculateCommon.IsS11F21_doiCheck(this._dataManager))
            {
                this._dataManager.MessageManKobetu.MessageShow("SOZOKI090");
            }

            if (CalculateCommon.IsS11F20_TyoseiGendoOver(this._dataManager, this))
            {
                this._dataManager.MessageManKobetu.MessageShow("SOZOKI096");
            }

            // Always false. The one caller here ignores it.
            return false;
        }

        private void ShowSubFormControl(FormMDIBase mdi_, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // Matching is on the caption text, including its accelerator suffix. Captions not
                // listed do nothing.
                switch (e.Tool.SharedProps.Caption)
                {
                    case "データ受入(&T)":
                        this.SozokDataSelectEdit(mdi_, SozokCommonCls.SOZOKEditType.データ受入);
                        break;

                    case "一の宅地選択(&T)":
                        this.SozokDataSelectEdit(mdi_, SozokCommonCls.SOZOKEditType.一の宅地選択);
                        break;



                    case "特例農地選択(&T)":
                        this.SozokDataSelectEdit(mdi_, SozokCommonCls.SOZOKEditType.特例農地選択);
                        break;

                    case "テキスト出力(&X)":
                        this.SozokDataSelectEdit(mdi_, SozokCommonCls.SOZOKEditType.テキスト出力);
                        break;

                    case "相続税の総額(&X)":
                        SozokDataSelectEdit(mdi_, SozokCommonCls.SOZOKEditType.相続税の総額);
                        break;

                    case "認定承継会社(&X)":
                        SozokDataSelectEdit(mdi_, SozokCommonCls.SOZOKEditType.認定承継会社);
                        break;

                    case "認定医療法人(&X)":
                        SozokDataSelectEdit(mdi_, SozokCommonCls.SOZOKEditType.認定医療法人);
                        break;

                    case "（C1）判定(&X)":
                        SozokDataSelectEdit(mdi_, SozokCommonCls.SOZOKEditType.判定);
                        break;

                }

            }
            catch (Exception ex) { MessageManager.SimpleMessageShow("エラー", e.Tool.Key, ex.Message); }
        }

        //-----------------------------------------------------------------------------------------

        //印刷プレビューボタンが押されたとき（ファンクションキーのﾌﾟﾚﾋﾞｭ-を押したとき）
        private void FormMain_buttonPrintPreview(object sender, EventArgs e)
        {
            //印刷中はしないのが決まり
            if (PrintSozoku.IsActived)
            {
                return;
            }
            // Uses the same static guard and option-button setup as the toolbar preview. Unlike
            // the toolbar path, it does not refresh menus afterwards.
            PrintSozoku.IsActived = true;
            try
            {
                PrintSozoku printSozoku = new PrintSozoku(this._dataManager);
                printSozoku.MainForm = this;

                //ここからオプション設定
                printSozoku.IsOption2 = GetProcessSelectToolEnable("印字設定", base.ActiveMdiChild.Name);
                printSozoku.Option2_Click += new PrintPreviewDialog.EventHandlerButtonClick(this.InjiSetteiDialogShow);

                // Always previews the fixed id "S050F1", whatever child is active. The toolbar
                // preview works its id out from the active window.
                printSozoku.Preview("S050F1", -1);
            }
            finally
            {
                PrintSozoku.IsActived = false;
            }
        }

        private void formZeirishiIkkatu_DataListColumnSet(UserControlDataList dataList_, bool checkUse_)
        {
        }
    }
}
