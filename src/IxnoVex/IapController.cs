/**
 * Unified interface that wraps Unity's native in-app purchase service
 */
using UnityEngine;
using ZallaDexLogin;
using SimpleJSON;

namespace IxnoVex
{
	/// <summary>
	/// Singleton around the Android billing plugin. Init connects and loads products, and buy gets
	/// a server transaction ID to use as the developer payload. Each purchase is consumed at once,
	/// and each consumed purchase is verified by GameServer before the transaction callback fires.
	/// </summary>
	public class IapController
	{
		/// <summary>
		/// A failed purchase with this response code consumes the cached SKU instead of reporting
		/// an error.
		/// </summary>
		private const int ITEM_ALREADY_OWNED = 7;

		static bool instantiated;
		private static IapController _instance = null;
		/// <summary>
		/// Created lazily on first access; Release clears the flag so the next access builds a new,
		/// uninitialised instance.
		/// </summary>
		public static IapController instance{
			get{
				if (!instantiated) {
					_instance = new IapController();
					instantiated = true;
				}

				return _instance;
			}
		}
	
		private bool			inited;
		private bool			ready;
		/// <summary>
		/// Both callbacks take (error, message), and a null error means success.
		/// </summary>
		private IxnoVexCallBack 		OnInitCompleted;
		private IxnoVexCallBack	    OnTransactionCompleted;
		/// <summary>
		/// Blocks new buy calls until a purchase fails or its verification returns.
		/// </summary>
		private bool 			isBuying;
		/// <summary>
		/// SKU of the purchase in progress. It is read when the transaction ID arrives and when an
		/// already-owned error needs a consume.
		/// </summary>
		private string 			skuCache;

		private string			devPayload;

		public	IapController ()
		{
		}
        /// <summary>
        /// Callbacks are replaced on every call, but events are subscribed and the connection
        /// opened only on the first call; later calls return early.
        /// </summary>
        public void Init(string[] skus, IxnoVexCallBack onInitCompleted, IxnoVexCallBack onTransactionCompleted)
        {
            OnInitCompleted = onInitCompleted;
            OnTransactionCompleted = onTransactionCompleted;

            if (inited) {
				return;
			}

			        if (!inited) {
				        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
				        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
				        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
				        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
			        }
					// SKUs are registered before Connect, so the product-details request made in
					// OnBillingConnected covers them.
					for (int i = 0; i < skus.Length; i++) {
						AndroidInAppPurchaseManager.Client.AddProduct (skus [i]);
					}
			        AndroidInAppPurchaseManager.Client.Connect ();

			inited = true;
			// Resubmits any purchase record left unverified by an earlier session.
			RetryVerify ();
		}

		/// <summary>
		/// Unsubscribes the instance's handlers and clears the singleton.
		/// </summary>
		public static void Release ()
		{
			if (_instance == null)
				return;
			if (_instance.inited) {
					AndroidInAppPurchaseManager.ActionProductPurchased -= _instance.OnProductPurchased;
					AndroidInAppPurchaseManager.ActionProductConsumed -= _instance.OnProductConsumed;
					AndroidInAppPurchaseManager.ActionBillingSetupFinished -= _instance.OnBillingConnected;
					AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= _instance.OnRetriveProductsFinised;
			}
			instantiated = false;
			_instance = null;
		}

		/// <summary>
		/// 'lastt' holds payload|sku|receipt, plus a signature as a fourth field for Android
		/// purchases. It is written before verification and deleted only on success or a
		/// duplicate-order reply, so an interrupted verification is resent here.
		/// </summary>
		private void RetryVerify() {
			if(!PlayerPrefs.HasKey("lastt"))
				return;

			string[] purchase = PlayerPrefs.GetString ("lastt").Split ('|');
			// Three fields are sent with an empty signature; any other field count is ignored and
			// the key is kept.
			if (purchase.Length == 3)
				GameServer.verifyTransaction (purchase [0], purchase [1], purchase [2], string.Empty, OnTransactionVerified);
			else if (purchase.Length == 4)
				GameServer.verifyTransaction (purchase [0], purchase [1], purchase [2], purchase [3], OnTransactionVerified);
		}

		private void OnStoreKitInitComplete(ISN_Result result) {
			IOSInAppPurchaseManager.OnStoreKitInitComplete -= OnStoreKitInitComplete;
			if(result.IsSucceeded) {
				OnInitCompleted(null, null);
				inited = true;
				ready = true;
			} else {
				OnInitCompleted("StoreKit Init Failed.  Error code: " + result.Error.Code + "\n" + "Error description:" + result.Error.Description, null);
			}
		}

		private void OnInitComplete(WP8_InAppsInitResult res) {
			if(res.IsSucceeded) {
				OnInitCompleted(null, null);
				inited = true;
				ready = true;
	        }
			else
				OnInitCompleted("Initialization failed", null);
		}

		private void OnTransactionComplete(IOSStoreKitResult response) {
			switch(response.State) {
			// Purchased and Restored both save the record and verify it with an empty signature.
			case InAppPurchaseState.Purchased:
				PlayerPrefs.SetString ("lastt", devPayload + '|' + response.ProductIdentifier + '|' + response.Receipt);
				GameServer.verifyTransaction (devPayload, response.ProductIdentifier, response.Receipt, string.Empty, OnTransactionVerified);
				break;
			case InAppPurchaseState.Restored:
				PlayerPrefs.SetString ("lastt", devPayload + '|' + response.ProductIdentifier + '|' + response.Receipt);
				GameServer.verifyTransaction (devPayload, response.ProductIdentifier, response.Receipt, string.Empty, OnTransactionVerified);
				break;
			// Deferred only reports; isBuying stays set.
			case InAppPurchaseState.Deferred:
				OnTransactionCompleted("Purchase deferred", null);
				break;
			case InAppPurchaseState.Failed:
				isBuying = false;
				OnTransactionCompleted("Failed to purchase", null);
				break;
			}
		}

		private void OnPurchaseFinished(WP8PurchseResponce response) {
			if(response.IsSuccses) {
				
			} else {
				isBuying = false;
				OnTransactionCompleted("Failed to purchase", null);
			}
		}

		/// <summary>
		/// Does nothing before Init or while another purchase runs, and reports an error if
		/// products have not loaded. Otherwise it asks the server for a transaction ID, which
		/// becomes the developer payload.
		/// </summary>
		public void buy(string sku)
		{
			if (!inited || isBuying)
				return;
			if (!ready) {
					OnTransactionCompleted("Store not connected", null);
					return;
				}
			isBuying = true;
	        skuCache = sku;
	        GameServer.getTransactionID(sku, OnTransactionIdReceived);
		}

		public void buy(string sku, IxnoVexCallBack onTransactionCompleted) {
			if (!inited || isBuying)
				return;
			// Replaces the stored transaction callback only when initialised and not already
			// buying.
			OnTransactionCompleted = onTransactionCompleted;
			buy (sku);
		}

		private void OnTransactionIdReceived(string error, string message) {
			if (error == null && message != null) {
				// On an error or a null reply, the store purchase is not started.
				AndroidInAppPurchaseManager.Client.Purchase (skuCache, message);
			}
		}

		public string getPriceString(string sku) {
			// Returns an empty string until product details have loaded, then reads the localized
			// price from the retrieved inventory.
			if (!ready)
				return string.Empty;
			GoogleProductTemplate product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails (sku);
			return product.LocalizedPrice;
		}

        /// <summary>
        /// Second init step: after a successful connection it requests product details, and
        /// OnRetriveProductsFinised finishes initialisation.
        /// </summary>
        private void OnBillingConnected(BillingResult result) {
			if (result.isFailure) {
				OnInitCompleted ("Failed to connect billing", null);
				return;
			}
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails ();
		}

		/// <summary>
		/// Marks the store ready and reports success. It then consumes any purchases still owned,
		/// which sends them through OnProductConsumed for verification.
		/// </summary>
		private void OnRetriveProductsFinised(BillingResult result) {
			if (result.isFailure) {
				OnInitCompleted ("Failed to retrieve product info", null);
				return;
			}

			ready = true;
			OnInitCompleted (null, null);
			foreach (GooglePurchaseTemplate purchase in AndroidInAppPurchaseManager.Client.Inventory.Purchases) {
				if (purchase.State == GooglePurchaseTemplate.PurchaseState.Purchased)
					AndroidInAppPurchaseManager.Client.Consume (purchase.SKU);
			}
		}

		private void OnProductPurchased(BillingResult result) {
			if (result.isFailure) {
				// Consuming the already-owned SKU sends the earlier purchase to verification
				// instead of reporting failure.
				if (result.response == ITEM_ALREADY_OWNED) {
					AndroidInAppPurchaseManager.Client.Consume (skuCache);
                    return;
				}
				isBuying = false;
				OnTransactionCompleted ("Failed to purchase", null);
				return;
			}

			if (result.purchase.State == GooglePurchaseTemplate.PurchaseState.Purchased) {
				// Verification happens only after consumption, in OnProductConsumed.
				AndroidInAppPurchaseManager.Client.Consume (result.purchase.SKU);
			} else {
				isBuying = false;
				OnTransactionCompleted ("Failed to purchase", null);
			}
		}

		private void OnProductConsumed(BillingResult result) {
			if (result.isFailure) {
				isBuying = false;
				OnTransactionCompleted ("Failed to consume", null);
				return;
			}
			// Payload and SKU come from the purchase JSON rather than from cached fields, so
			// purchases consumed during initialisation carry their own values.
			JSONClass purchase = (JSONClass)JSON.Parse (result.purchase.OriginalJson);
			
			// ToString on a SimpleJSON string node includes quotes, so quotes and backslashes are
			// stripped; "abc" becomes abc.
			string devPayload = purchase ["developerPayload"].ToString ().Replace ("\"", string.Empty).Replace ("\\", string.Empty);
			string sku = purchase ["productId"].ToString ().Replace ("\"", string.Empty).Replace ("\\", string.Empty);
			// Saved before the server call so RetryVerify can resend it if verification does not
			// complete.
			PlayerPrefs.SetString ("lastt", devPayload + '|' + sku + '|' + result.purchase.OriginalJson + '|' + result.purchase.Signature);
			GameServer.verifyTransaction (devPayload, sku, result.purchase.OriginalJson, result.purchase.Signature, OnTransactionVerified);
		}
		        
		private void OnTransactionVerified(string error, string message) { 
				if (error != null) {
					OnTransactionCompleted (error, null);
					// A 'Duplicate order.' reply drops the saved record, while other errors keep
					// it and offer a retry dialog.
					if (error == "Duplicate order.")
						PlayerPrefs.DeleteKey ("lastt");
					else
						ConfirmationWindow.Create ("Purchase verification failed. Retry?", OnConfirmRetry);
				} else {
					// On success, quotes are stripped from the server message and the saved record
					// is removed.
					OnTransactionCompleted (null, message.Replace ("\"", string.Empty));
					PlayerPrefs.DeleteKey ("lastt");
				}
				// Cleared for every verification result, which allows the next buy.
				isBuying = false;
		}
				
		/// <summary>
		/// A retry re-reads the saved record from PlayerPrefs instead of reusing data held in
		/// memory.
		/// </summary>
		private void OnConfirmRetry(bool confirm) {
				if (confirm)
					RetryVerify ();
		}
	}
}
