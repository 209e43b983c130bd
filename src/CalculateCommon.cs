
/*
 * Derives and checks values of the open case through LambdaDataManager's "table_column" indexer,
 * which reads and writes row 0 of a table. Calculate adds up the 金額 column of every DB.補助台帳 table
 * into S11F30_T_1_2_1. The other members only read values and test S11F10, S11F20 and S11F21.
 */
namespace Hand.Fendevio.Sozok37;

public static class CalculateCommon
{
    // 課税価格の合計額（S11F30_T_1_2_1）= 補助台帳の金額の合計
    public static void Calculate(LambdaDataManager dataManager_)
    {
        // For an empty table Compute gives DBNull, which the as-cast turns into null and then 0,
        // so an empty ledger adds nothing.
        decimal total = DB.補助台帳.Sum(t => dataManager_.T.Tables[t].Compute("SUM(金額)", null) as decimal? ?? 0);
        // Writing only on change leaves the row untouched when the total is the same, so the row
        // handlers that mark the case modified do not fire.
        if (dataManager_["S11F30_T_1_2_1"].C != total)
            dataManager_["S11F30_T_1_2_1"].C = total;
    }

    /// <summary>
    /// Example: with T_1_1_2 = 165, T_1_1_8 = 0 and T_1_1_6 = 101, 165×200/330 = 100 and 100 + 101
    /// = 201 exceeds 200, so this returns true. With T_1_1_6 = 0 it returns false whatever the
    /// other two hold.
    /// </summary>
    public static bool IsS11F10_TyoseiGendoOver(LambdaDataManager dataManager_, Form form_) => TyoseiGendoOver(dataManager_, "S11F10_");

    public static bool IsS11F20_TyoseiGendoOver(LambdaDataManager dataManager_, Form form_) => TyoseiGendoOver(dataManager_, "S11F20_");

    // S11F21 に面積があるのに全員の同意がない
    public static bool IsS11F21_doiCheck(LambdaDataManager dataManager_) =>
        dataManager_["S11F21_全員の同意"].C == 0 && dataManager_["S11F21_T_1_1_2"].C + dataManager_["S11F21_T_1_1_6"].C + dataManager_["S11F21_T_1_1_8"].C > 0;

    // 貸付事業用があるときの限度面積：特定居住用×200/330 + 特定事業用×200/400 + 貸付事業用 ≦ 200㎡
    private static bool TyoseiGendoOver(LambdaDataManager dataManager_, string table_) =>
        dataManager_[table_ + "T_1_1_6"].C > 0 && dataManager_[table_ + "T_1_1_2"].C * 200 / 330 + dataManager_[table_ + "T_1_1_8"].C * 200 / 400 + dataManager_[table_ + "T_1_1_6"].C > 200;
}

public static class SozokCommonCls
{
    public enum SOZOKEditType { 最初, 前へ, 次へ, 最後, データ一覧, データ受入, テキスト出力, 一の宅地選択, 特例農地選択, 相続税の総額, 認定承継会社, 認定医療法人, 判定 }

    /// <summary>
    /// Row 0 of KIHON always exists because DB's constructor adds it, so a new case compares 作成中
    /// here and returns false.
    /// </summary>
    public static bool IsKakutei(LambdaDataManager dataManager_) => dataManager_.T.Tables["KIHON"].Rows[0]["ステータス"].ToString() == "確定";
}

public static class ConvertMain
{
    public static void NewHenkan(DataSet ds_) => ds_.Tables["KIHON"].Rows[0]["ステータス"] = "作成中";

    public static void Syusei(DataSet ds_)
    {
        // The status is reset first, so a corrected return starts as 作成中 whatever its source
        // status was.
        NewHenkan(ds_);
        ds_.Tables["KIHON"].Rows[0]["申告区分"] = "修正";
    }
}
