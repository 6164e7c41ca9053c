/*
 * Confirms buying a star skin or trail. ShowPurchaseConfirm must be called first to record the
 * index, price and kind that Btn_Confirm later uses. Confirming takes the price from the start
 * window's coin count, saves the coins and the bought flag, refreshes that window and closes;
 * cancelling only closes.
 */
using UnityEngine.UI;

/// <summary>
/// 购买确认界面
/// </summary>
public class Window_CW : WindowBase
{
    public Text m_PriceText;

    private int m_Index;
    private int m_Price;
    private bool m_IsStarSkin;

    /// <summary>
    /// Shows the price of a star skin or trail and waits for Btn_Confirm or Btn_Cancel.
    /// </summary>
    public void ShowPurchaseConfirm(int index, int price, bool isStarSkin)
    {
        m_Index = index;
        m_Price = price;
        m_IsStarSkin = isStarSkin;
        m_PriceText.text = price.ToString();
    }

    /// <summary>
    /// 确认按钮: buys only when the coins cover the price.
    /// </summary>
    public void Btn_Confirm()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        Window_Start start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
        // Exact change is enough: with 100 coins and a price of 100, the purchase goes through and
        // leaves 0.
        if (start.m_StarCoinCount >= m_Price)
        {
            start.m_StarCoinCount -= m_Price;
            // The reduced coin count is saved before the bought flag, and each set rewrites the
            // whole global file.
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyStarCoin, start.m_StarCoinCount.ToString());
            if (m_IsStarSkin)
            {
                // This stores, for example, BoughtStarSkin3 with the value "True", the text of
                // bool.TrueString.
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "BoughtStarSkin" + m_Index, bool.TrueString);
                start.RefreshStarSkin(m_Index);
                start.SetStarSkins(m_Index);
            }
            else
            {
                GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "BoughtStarTrailSkin" + m_Index, bool.TrueString);
                start.RefreshTrailSkin(m_Index);
                start.SetStarTrailSkin(m_Index);
            }
        }
        else
        {
            UIRoot.Instance.ShowFloat(LanguageManager.Instance.GetLanguage(LanguageID.TxtNotEnoughStar));
        }

        // The window closes in both branches, after the not-enough-coins message when there was
        // one.
        OnClose();
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    public void Btn_Cancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        OnClose();
    }
}
