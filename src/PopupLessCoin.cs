/*
 * Popup showing a localized not-enough-coins message with the price filled in as argument 0, plus
 * a button that opens the shop popup through PopupManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupLessCoin : PopupBase
{
    [SerializeField]
    Text textLessCoin;

    public void SetLessCoinPrice(int price)
    {
        textLessCoin.text = string.Format(MWLocalize.GetData("SB_Popup_run_out_coins_text"), price);
    }

    protected override void OnShow()
    {
    }

    protected override void OnShowTweenComplete()
    {
    }

    protected override void OnCloseStart()
    {
    }

    protected override void OnCloseTweenComplete()
    {
    }

    public void OnGotoCoinShop()
    {
        PopupManager.Show(PopupType.Shop);
    }
}
