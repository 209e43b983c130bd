using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.DataManager;

namespace Hand.Fendevio.Sozok37
{
    /// <summary>
    /// 計算と入力チェック
    /// </summary>
    public static class CalculateCommon
    {
        /// <summary>
        /// 課税価格の合計額（S11F30_T_1_2_1）= 補助台帳の金額の合計
        /// </summary>
        public static void Calculate(LambdaDataManager dataManager_)
        {
            decimal total = 0;
            foreach (string table in DB.補助台帳)
            {
                object sum = dataManager_.T.Tables[table].Compute("SUM(金額)", null);
                total += sum is System.DBNull ? 0 : (decimal)sum;
            }
            if (dataManager_["S11F30_T_1_2_1"].C != total)
            {
                dataManager_["S11F30_T_1_2_1"].C = total;
            }
        }

        public static bool IsS11F10_TyoseiGendoOver(LambdaDataManager dataManager_, Form form_)
        {
            return TyoseiGendoOver(dataManager_, "S11F10");
        }

        public static bool IsS11F20_TyoseiGendoOver(LambdaDataManager dataManager_, Form form_)
        {
            return TyoseiGendoOver(dataManager_, "S11F20");
        }

        /// <summary>
        /// S11F21 に面積があるのに全員の同意がない
        /// </summary>
        public static bool IsS11F21_doiCheck(LambdaDataManager dataManager_)
        {
            return dataManager_["S11F21_全員の同意"].C == 0 &&
                dataManager_["S11F21_T_1_1_2"].C + dataManager_["S11F21_T_1_1_6"].C + dataManager_["S11F21_T_1_1_8"].C > 0;
        }

        // 貸付事業用があるときの限度面積：特定居住用×200/330 + 特定事業用×200/400 + 貸付事業用 ≦ 200㎡
        private static bool TyoseiGendoOver(LambdaDataManager dataManager_, string table_)
        {
            decimal kasituke = dataManager_[table_ + "_T_1_1_6"].C;
            return kasituke > 0 &&
                dataManager_[table_ + "_T_1_1_2"].C * 200 / 330 + dataManager_[table_ + "_T_1_1_8"].C * 200 / 400 + kasituke > 200;
        }
    }

    public static class SozokCommonCls
    {
        public enum SOZOKEditType { 最初, 前へ, 次へ, 最後, データ一覧, データ受入, テキスト出力, 一の宅地選択, 特例農地選択, 相続税の総額, 認定承継会社, 認定医療法人, 判定 }

        public static bool IsKakutei(LambdaDataManager dataManager_)
        {
            return dataManager_.T.Tables["KIHON"].Rows[0]["ステータス"].ToString() == "確定";
        }
    }

    /// <summary>
    /// データ変換と修正申告データ作成
    /// </summary>
    public static class ConvertMain
    {
        public static void NewHenkan(DataSet ds_)
        {
            ds_.Tables["KIHON"].Rows[0]["ステータス"] = "作成中";
        }

        public static void Syusei(DataSet ds_)
        {
            ds_.Tables["KIHON"].Rows[0]["申告区分"] = "修正";
            ds_.Tables["KIHON"].Rows[0]["ステータス"] = "作成中";
        }
    }
}
