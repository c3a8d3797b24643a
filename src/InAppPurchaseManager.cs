/*
 * Sets up Unity IAP with two consumable coin products and passes completed purchases on by product
 * id. Awake stores the instance and starts initialization, and the store answers later through
 * OnInitialized. Until both store references arrive, BuyProductID only logs a failure and GetPrice
 * returns the caller's fallback text. A finished purchase reaches other code only through the
 * OnInAppPurchaseProcessComplete callback.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaseManager : MonoBehaviour, IStoreListener {

	/// <summary>
	/// Receives the purchased product's id. While nothing is subscribed it stays null, and
	/// ProcessPurchase skips the call.
	/// </summary>
	public static System.Action<string> OnInAppPurchaseProcessComplete;

	public const string INAPP_PURCHASE_SMALL_COIN = "stackbird_smallcoin";
	public const string INAPP_PURCHASE_MEDIUM_COIN = "stackbird_mediumcoin";


	private static InAppPurchaseManager instance;


	// 결제처리
	private static IStoreController storeController;
	private static IExtensionProvider extensionProvider;

	// --------------------------------------------------
	#region - Static Func -
	// 결제하기
	public static void BuyProductID(string productId) {
		// Any exception, including the one thrown when instance is still null, is caught and only
		// logged.
		try {
			if (instance.IsInitialized()) {
				Product product = storeController.products.WithID(productId);

				// WithID gives null for an unknown id. Both null and unavailable products stop
				// here without a purchase.
				if( product != null && product.availableToPurchase ) {
					MWLog.Log( string.Format("Purchasing product asychronously: '{0}'", product.definition.id) );

					storeController.InitiatePurchase(product);
				} else {
					MWLog.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			} else {
				MWLog.Log("BuyProductID FAIL. Not initialized.");
			}
		} catch( Exception e ) {
			MWLog.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}

	// 가격 정보 (스트링정보)
	public static string GetPrice( string idstring , string origin ){ 
		return instance.GetProductMoneyString( idstring , origin );
	}

	#endregion

	#region - Logic Function -

	// 스토어 초기화 확인
	private bool IsInitialized() {
		// Only say we are initialized if both the Purchasing references are set.
		return storeController != null && extensionProvider != null;
	}

	// 인앱 생성
	private void InitializePurchasing() {
		if (IsInitialized()) {
			return;
		}

		var module = StandardPurchasingModule.Instance();
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
		// The same id is registered for both the App Store and Google Play.
		builder.AddProduct( INAPP_PURCHASE_SMALL_COIN, ProductType.Consumable, new IDs() { {INAPP_PURCHASE_SMALL_COIN , "AppleAppStore"}, { INAPP_PURCHASE_SMALL_COIN , "GooglePlay" } } );
		builder.AddProduct( INAPP_PURCHASE_MEDIUM_COIN, ProductType.Consumable, new IDs() { {INAPP_PURCHASE_MEDIUM_COIN, "AppleAppStore"}, { INAPP_PURCHASE_MEDIUM_COIN , "GooglePlay" } } );

		UnityPurchasing.Initialize( this, builder );
	}

	// 가격 정보 (스트링정보)
	private string GetProductMoneyString( string idString , string origin ){ 
		if (storeController != null) {
			// Looks up by store-specific id, which here equals the product id because both stores
			// use the same id.
			return storeController.products.WithStoreSpecificID(idString).metadata.localizedPriceString;
		}
		return origin;
	}
	#endregion


	// --------------------------------------------------------------------------
	#region - IStoreListener -
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

		MWLog.Log( string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id) );

		if( OnInAppPurchaseProcessComplete != null ){
			OnInAppPurchaseProcessComplete.Invoke( args.purchasedProduct.definition.id );
		}

		// Returning Complete tells Unity IAP the consumable is finished at once, so it is not kept
		// pending for later delivery.
		return PurchaseProcessingResult.Complete;		

	}

	public void OnInitialized(IStoreController sc, IExtensionProvider ep) {
		MWLog.Log("OnInitialized : PASS");

		storeController = sc;
		extensionProvider = ep;
	}

	public void OnInitializeFailed(InitializationFailureReason reason) {
		MWLog.Log("OnInitializeFailed InitializationFailureReason:" + reason);
	}

	public void OnPurchaseFailed(UnityEngine.Purchasing.Product product , UnityEngine.Purchasing.PurchaseFailureReason failureReason) {
		MWLog.Log( string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason) );
	}
	#endregion


	// --------------------------------------------------
	#region - MonoBehaviour -
	void Awake () {
		instance = this;
		InitializePurchasing();
	}
	#endregion
}
