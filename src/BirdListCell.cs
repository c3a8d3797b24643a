/*
 * Drives one row of the bird shop. Init stores a BirdGameData, spawns a pooled bird picture (a
 * "_locked" variant while the bird is still for sale) and shows exactly one of three buttons for
 * its shopState. Buying compares the price with the coin balance and either purchases or opens the
 * not-enough-coin popup. The other two buttons switch between Use and NonUse. Every state change
 * goes through GameDataManager.ChangeBirdStateData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BirdListCell : MonoBehaviour 
{
    /// <summary>
    /// Raised only after a successful purchase, carrying the updated bird data.
    /// </summary>
    public Action <BirdGameData> OnChangeBirdData;

    [SerializeField] Text textBirdName;
    [SerializeField] Text textBirdPrice;

    [SerializeField] Button btnBirdBuy;
    [SerializeField] Button btnBirdSinging;
    [SerializeField] Button btnBirdTogether;

    [SerializeField] RectTransform rtBirdImageParent;
    /// <summary>
    /// Pooled picture owned by this cell; it is released in Clear or just before SetData spawns a
    /// replacement.
    /// </summary>
    RectTransform rtBirdImage;

    BirdGameData birdGameData;

    /// <summary>
    /// Reads from the stored data, so it throws until Init has supplied it.
    /// </summary>
    public BirdShopState ShopState
    {
        get
        {
            return birdGameData.shopState;
        }
    }

    public void Init(BirdGameData data)
    {
        SetData(data);
    }

    public void Clear()
    {
        // Nulling the reference afterwards stops a later SetData from despawning the same instance
        // a second time.
        if (MWPoolManager.CheckSpawned(rtBirdImage))
        {
            MWPoolManager.DeSpawn(rtBirdImage);

            rtBirdImage = null;
        }
    }

    /// <summary>
    /// Only Use and NonUse are handled; a Purchase value leaves the cell unchanged.
    /// </summary>
    public void SetState(BirdShopState state)
    {
        switch (state)
        {
            case BirdShopState.Use:
                TogetherBird();
            break;
            case BirdShopState.NonUse:
                SingingBird();
            break;
        }
    }

    private void SetData(BirdGameData data)
    {
        if (rtBirdImage != null)
        {
            MWPoolManager.DeSpawn(rtBirdImage);
        }

        birdGameData = data;

        textBirdName.text = MWLocalize.GetData(data.localizeId);
        textBirdPrice.text = string.Format("{0}" , data.price);

        // A bird named "X" still for sale resolves to "MoreBird_X_locked", otherwise "MoreBird_X".
        string birdName = string.Format("MoreBird_{0}" , data.name);

        if (data.shopState == BirdShopState.Purchase)
        {
            birdName += "_locked";
        }

        rtBirdImage = MWPoolManager.Spawn(birdName , rtBirdImageParent , -1f) as RectTransform;
        rtBirdImage.localPosition = Vector3.zero;
        rtBirdImage.localScale = Vector3.one;

        ChangeStateUI(data.shopState);
    }

    /// <summary>
    /// The state is set to Use before saving and calling SetData, so the respawned picture drops
    /// the "_locked" suffix and the Singing button replaces Buy.
    /// </summary>
    private void BuyBird()
    {
        birdGameData.shopState = BirdShopState.Use;
        // This also saves the coin balance and redoes the song purchase buttons.
        LobbyUIManager.AddCoin(-birdGameData.price);

        GameDataManager.ChangeBirdStateData(birdGameData);

        SetData(birdGameData);

        Transform trEffect = MWPoolManager.Spawn("buy_bird" , base.transform , 1.3f);
        trEffect.localPosition = Vector3.zero;

        if (OnChangeBirdData != null)
        {
            OnChangeBirdData(birdGameData);
        }
    }

    /// <summary>
    /// Use shows the Singing button, so the shown button always offers the opposite state.
    /// </summary>
    private void TogetherBird()
    {
        birdGameData.shopState = BirdShopState.Use;

        ChangeStateUI(birdGameData.shopState);

        GameDataManager.ChangeBirdStateData(birdGameData);
    }

    private void SingingBird()
    {
        birdGameData.shopState = BirdShopState.NonUse;

        ChangeStateUI(birdGameData.shopState);

        GameDataManager.ChangeBirdStateData(birdGameData);
    }

    /// <summary>
    /// Each handled state leaves exactly one of the three buttons visible.
    /// </summary>
    private void ChangeStateUI(BirdShopState state)
    {
        switch(state)
        {
            case BirdShopState.Purchase:
                btnBirdBuy.gameObject.SetActive(true);
                btnBirdSinging.gameObject.SetActive(false);
                btnBirdTogether.gameObject.SetActive(false);
            break;
            case BirdShopState.Use:
                btnBirdBuy.gameObject.SetActive(false);
                btnBirdSinging.gameObject.SetActive(true);
                btnBirdTogether.gameObject.SetActive(false);
            break;
            case BirdShopState.NonUse:
                btnBirdBuy.gameObject.SetActive(false);
                btnBirdSinging.gameObject.SetActive(false);
                btnBirdTogether.gameObject.SetActive(true);
            break;
        }
    }

    public void OnClickBirdBuy()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        // A balance equal to the price is enough to buy.
        if (birdGameData.price <= GameInfo.userCoin)
        {
            BuyBird();
        }
        else
        {
            // The popup is told the full price, not the shortfall.
            PopupLessCoin lessCoin = PopupManager.Show(PopupType.Lesscoin).GetComponent<PopupLessCoin>();
            lessCoin.SetLessCoinPrice(birdGameData.price);
        }
    }

    public void OnClickBirdTogether()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        TogetherBird();
    }

    public void OnClickBirdSining()
    {
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);

        SingingBird();
    }
}
