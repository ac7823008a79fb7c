/*
 * Runs an in-game tyre store: a touch-driven popup UI that asks the native billing plugin for
 * product details, starts purchases, and adds a fixed number of tyres to the "totaltyres"
 * PlayerPrefs count when a purchase transaction is verified. Touch-up events from the observed
 * colliders drive a chain of popups (store list, status message, unlock confirmation) that are
 * scaled in and out with iTween; a shrunk popup is deactivated by doAnim when its tween completes.
 * The isSuccess flag is set by the purchase handlers and read when the message's Done button is
 * pressed, where it decides whether the unlock confirmation follows. The storeScene value ("car",
 * "level" or "menu") picks what is restored or unlocked when a popup closes. Billing events are
 * subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class Store : MonoBehaviour
{
	/// <summary>
	/// Start wires each collider's touch events to this component; processButtonsUp then acts on
	/// the touched collider's GameObject name.
	/// </summary>
	public ObserverCollider[]		allColliders;
	public static bool isStoreReady = false;
	
	public 	GameObject		popupStore;
	public 	GameObject		popupStoreMessage;
	public 	GameObject		popupUnlock;
	public 	GameObject		goGUI;
	public 	GameObject		goLock;
	
	
	public	GameObject		btnStoreMessageDone;
	public	TextMesh		tmStoreMsg;
	public	TextMesh		tmUnlockMessage;
	public	TextMesh		tmTotaltyres;
	
	private	bool			isSuccess = false;
	/// <summary>
	/// Tyre cost of the pending car or level unlock: compared with the saved total before the
	/// unlock popup opens, and subtracted when btnUnlockDone is pressed.
	/// </summary>
	public	int intUnlockValue						= 0;
	/// <summary>
	/// Compared against "car", "level" and "menu" in processButtonsUp to decide what happens when a
	/// popup closes.
	/// </summary>
	public string storeScene						= "";

	private	levelselection	objLevels;
	public	AudioSource		auButton;
	private	GameObject		storeScript;
	
	
	
	/// <summary>
	/// Order matters: index i here is paired with m_products[i] in PurchaseProduct and with a tyre
	/// amount in purchaseSucceededEvent. Each pack button maps to one index, for example btnPack100
	/// to index 0.
	/// </summary>
	string[] productIdentifiers =new string[]
	{
		"tyres.200",
		"tyres.700",
		"tyres.1400",
		"tyres.2000",
		"tyres.3000",
	};





	/// <summary>
	/// The handlers are attached only while the component is enabled, and OnDisable detaches the
	/// same ones, so a disabled store gets no billing callbacks.
	/// </summary>
	void OnEnable ()
	{
		Billing.DidFinishRequestForBillingProductsEvent		+= OnDidFinishRequestForBillingProducts;
		Billing.DidFinishProductPurchaseEvent				+= OnDidFinishProductPurchase;
	}


	void OnDisable ()
	{
		// Unsubscribe events
		Billing.DidFinishRequestForBillingProductsEvent		-= OnDidFinishRequestForBillingProducts;
		Billing.DidFinishProductPurchaseEvent				-= OnDidFinishProductPurchase;
	}
	
	
	private string[] m_additionalInfoTexts		= new string[0];

	// Some variable declaration
	 private BillingProduct	_product;
	 private bool			_isPurchased;
	 
	 /// <summary>
	 /// Cursor into m_products for GetCurrentProduct and the Goto methods; it wraps at both ends.
	 /// </summary>
	 private int m_productIter									= 0;
	 /// <summary>
	 /// Loaded in Awake from NPSettings.Billing.Products. PurchaseProduct indexes it by position,
	 /// so the configured product order must match productIdentifiers.
	 /// </summary>
	 private BillingProduct[]	m_products						= null;
	 private bool				m_productRequestFinished		= false;
	
	
	
/// <summary>
/// Runs before Start, so the product list is loaded before any button can start a purchase.
/// </summary>
void Awake ()
{
	isSuccess = false;
	m_products									= NPSettings.Billing.Products;
	m_productRequestFinished					= false;
	AddExtraInfoTexts(
		"You can configure this feature in NPSettings->Billing Settings.", 
		"In Billing Settings you can also store all the Product information and access it at runtime using getter NPSettings.Billing.Products.", 
		"Billing workflow is pretty much simple. \n1. Request for product infomation.\n2. If your product list includes non consummable products, then restore old purchases.\n3. Initiate purchase using BuyProduct API. Also use IsPurchased API to check if product is already purchase or not."
	);
	
	
}
	 
	void Start()
	{
		foreach (ObserverCollider objCol in allColliders)
		{
			objCol.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
			objCol.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
		}
		
		// Used as the iTween oncompletetarget, so that doAnim on this component receives the
		// finished popup.
		storeScript				= gameObject;
		
		if (!isStoreReady)
		{
		}
	}
	 
	/// <summary>
	/// Shows the "Loading Store" message with its Done button hidden, then requests product
	/// details. OnDidFinishRequestForBillingProducts later replaces the message with the store
	/// list. Nothing happens when CheckInternetConnection returns false.
	/// </summary>
	public void FetchProducts()
	{
		if (CommonFunctions.CheckInternetConnection())
		{
			if (m_products != null)
			{
				isSuccess = false;
				popupStoreMessage.SetActive(true);
				iTween.ScaleTo(popupStoreMessage, iTween.Hash(
															  "y",1,
															  "time",.2f, 
															  "easetype", iTween.EaseType.linear, 
															  "ignoretimescale",true
															   ));
				// Hidden so the message can't be dismissed while the request is pending; the
				// request callback or a purchase result turns it back on.
				btnStoreMessageDone.SetActive(false);
				tmStoreMsg.text	= "Please wait...\nLoading Store";
				Debug.Log("Sending request to load product information from store.");
				RequestBillingProducts(m_products);
			
				for (int i = 0; i < m_products.Length; i++)
				{
					Debug.Log(" No Of Product = " + i + " ," + "Product Name = " + m_products[i].Name + " ," + "ProductIdentifier = " + m_products[i].ProductIdentifier + " ," +"Products LocalizedPrice = " + m_products[i].LocalizedPrice);
				}
			}
			else
			{
				Debug.Log("Product Null");
			}
		}
	}



	public void processButtonsDown (ObserverTouch source)
	{
	}

	/// <summary>
	/// The button sound plays on every touch-up, even when the name matches no branch.
	/// </summary>
	public void processButtonsUp (ObserverTouch source)
	{
		string goName 		= source.TouchCollider.name;
		auButton.Play();

		if(goName == "btnPack100")
		{
			PurchaseProduct(productIdentifiers[0]);
		}
		else if(goName == "btnPack350")
		{
			PurchaseProduct(productIdentifiers[1]);
		}
		else if(goName == "btnPack700")
		{
			PurchaseProduct(productIdentifiers[2]);
		}
		else if(goName == "btnPack1000")
		{
			PurchaseProduct(productIdentifiers[3]);
		}
		else if(goName == "btnPack1500")
		{
			PurchaseProduct(productIdentifiers[4]);
		}
		else if(goName == "btnStoreBack")
		{
			// Closing: the popup shrinks to y = 0 over 0.15 s and doAnim then deactivates it.
			// ignoretimescale keeps the tween running even when Time.timeScale is 0.
			iTween.ScaleTo(popupStore, iTween.Hash(
												   "y",0,
												   "time",.15f, 
												   "easetype",iTween.EaseType.linear, 
												   "oncomplete", "doAnim", 
												   "oncompleteparams", popupStore, 
												   "oncompletetarget", storeScript,
												   "ignoretimescale", true
												   ));
			goGUI.SetActive(true);
			
			// Restores the scene UI: the car screen gets its lock icon back and the level screen
			// refreshes its level buttons.
			if(storeScene == "car")
			{
				goLock.SetActive(true);
			}
			else if(storeScene == "level")
			{
				Camera.main.GetComponent<levelselection>().SetLevels();
			}
			
		}
		else if(goName == "btnUnlockBack")
		{
			iTween.ScaleTo(popupUnlock, iTween.Hash(
												    "y",0,
												    "time",.15f, 
												    "easetype",iTween.EaseType.linear, 
												    "oncomplete", "doAnim", 
												    "oncompleteparams", popupUnlock, 
												    "oncompletetarget", storeScript,
												    "ignoretimescale", true
													));
			goGUI.SetActive(true);
			
			
			if(storeScene == "car")
			{
				goLock.SetActive(true);
			}
			else if(storeScene == "level")
			{
				Camera.main.GetComponent<levelselection>().SetLevels();
			}
			
		}
		else if(goName == "btnUnlockDone")
		{
			iTween.ScaleTo(popupUnlock, iTween.Hash(
												    "y",0,
												    "time",.15f, 
												    "easetype",iTween.EaseType.linear, 
												    "oncomplete", "doAnim", 
												    "oncompleteparams", popupUnlock, 
												    "oncompletetarget", storeScript,
												    "ignoretimescale", true
													));
			goGUI.SetActive(true);
			// No balance check here: affordability was checked in the btnStoreMessageDone branch
			// before popupUnlock was shown.
			PlayerPrefs.SetInt("totaltyres", PlayerPrefs.GetInt("totaltyres") - intUnlockValue);
			tmTotaltyres.text	= PlayerPrefs.GetInt("totaltyres").ToString();
			
			if(storeScene == "car")
			{
				// Marks the current car unlocked in the game dictionary, e.g. key
				// "playertruck3locked" set to "no" when selectedCar is 3.
				CommonFunctions.changeGameDictionary("playertruck" + carselection.selectedCar + "locked", "no");
				goLock.SetActive(false);
			}
			else if(storeScene == "level")
			{
				CommonFunctions.changeGameDictionary("level" + levelselection.selectedLevel + "locked", "no");
				Camera.main.GetComponent<levelselection>().SetLevels();
			}
		}
		else if(goName == "btnStoreMessageDone")
		{
			iTween.ScaleTo(popupStoreMessage, iTween.Hash(
													 "y",0,"time",.15f,"easetype",iTween.EaseType.linear, 
													 "oncomplete", "doAnim", 
													 "oncompleteparams", popupStoreMessage, 
													 "oncompletetarget", storeScript,
													  "ignoretimescale", true
													 ));
			// After a successful purchase that now covers the cost, the unlock confirmation opens
			// directly. Example: total 150 plus a 200 pack gives 350, which covers a cost of 300.
			// In the menu there is nothing to unlock. In every other case (failure, or still too
			// few tyres) the store reopens if online, otherwise the scene UI returns.
			if(isSuccess && intUnlockValue <= PlayerPrefs.GetInt("totaltyres") && storeScene != "menu")
			{
				if(storeScene == "car")
				{
					tmUnlockMessage.text	= "You are going to purchase car\n with " + intUnlockValue.ToString() + " tyres";
				}
				else if(storeScene == "level")
				{
					tmUnlockMessage.text	= "You are going to unlock a level \n with " + intUnlockValue.ToString() + " tyres";
				}
				popupUnlock.SetActive(true);
				iTween.ScaleTo(popupUnlock, iTween.Hash(
														   "y",1,"time",.2f,
														   "easetype",iTween.EaseType.linear, 
														   "ignoretimescale",true
														   ));
			}
			else if(storeScene == "menu")
			{
				goGUI.SetActive(true);
			}
			else
			{
				if (CommonFunctions.CheckInternetConnection())
				{
					popupStore.SetActive(true);
					iTween.ScaleTo(popupStore, iTween.Hash(
														   "y",1,"time",.2f,
														   "easetype",iTween.EaseType.linear, 
														   "ignoretimescale",true));
				}
				else
				{
					goGUI.SetActive(true);
			
					if(storeScene == "car")
					{
						goLock.SetActive(true);
					}
					else if(storeScene == "level")
					{
						Camera.main.GetComponent<levelselection>().SetLevels();
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// iTween oncomplete callback: deactivating after the shrink leaves a hidden popup inactive,
	/// not just scaled to zero.
	/// </summary>
	void doAnim(GameObject obj)
	{
		obj.SetActive(false);
	}
	
	#region Billing Methods
	
	/// <summary>
	/// Replaces the store list with the status message, then buys the configured product at the
	/// same index as the identifier. An unknown identifier starts no purchase and leaves the
	/// message up with Done hidden.
	/// </summary>
	private void PurchaseProduct(string product)
	{
		isSuccess = false;
		iTween.ScaleTo(popupStore, iTween.Hash(
											   "y",0,
											   "time",.15f, 
											   "easetype",iTween.EaseType.linear, 
											   "oncomplete", "doAnim", 
											   "oncompleteparams", popupStore, 
											   "oncompletetarget", storeScript,
											   "ignoretimescale", true));
		popupStoreMessage.SetActive(true);
		iTween.ScaleTo(popupStoreMessage, iTween.Hash(
													  "y",1,"time",.2f,
													  "easetype",iTween.EaseType.linear, 
													  "ignoretimescale",true));
		btnStoreMessageDone.SetActive(false);
		tmStoreMsg.text	= "Please wait...\nIn the process of purchase\n Tyre Pack " + product;
		// m_products must hold at least as many entries as the matched index; with fewer
		// configured products, m_products[i] throws IndexOutOfRangeException.
		if (product == productIdentifiers[0])
		{
			BuyProduct(m_products[0]);
		}
		else if (product == productIdentifiers[1])
		{
			BuyProduct(m_products[1]);
		}
		else if (product == productIdentifiers[2])
		{
			BuyProduct(m_products[2]);
		}
		else if (product == productIdentifiers[3])
		{
			BuyProduct(m_products[3]);
		}
		else if (product == productIdentifiers[4])
		{
			BuyProduct(m_products[4]);
		}
	}
	/// <summary>
	/// Last credited amount; only purchaseSucceededEvent sets it.
	/// </summary>
	int intPointValue = 0;
	
	/// <summary>
	/// Reached only for verified PURCHASED transactions. It credits tyres by identifier, e.g.
	/// "tyres.700" adds 700, and saves PlayerPrefs at once. It then enables Done so the player
	/// continues through btnStoreMessageDone.
	/// </summary>
	private void purchaseSucceededEvent(string purchase) {
		Debug.Log("purchaseSucceededEvent: " + purchase);
		isSuccess = true;
		popupStoreMessage.SetActive(true);
		iTween.ScaleTo(popupStoreMessage, iTween.Hash(
									"y",1,"time",.2f,
									"easetype",iTween.EaseType.linear, 
									"ignoretimescale",true));
		btnStoreMessageDone.SetActive(true);
		tmStoreMsg.text	= "Congratulations!\n Product has been purchased \n successfully";
		
		if (purchase == productIdentifiers[0])
		{
			intPointValue = 200;
			PlayerPrefs.SetInt("totaltyres", PlayerPrefs.GetInt("totaltyres") + intPointValue);
			PlayerPrefs.Save ();
		}
		else if (purchase == productIdentifiers[1])
		{
			intPointValue = 700;
			PlayerPrefs.SetInt("totaltyres", PlayerPrefs.GetInt("totaltyres") + intPointValue);
			PlayerPrefs.Save ();
		}
		else if (purchase == productIdentifiers[2])
		{
			intPointValue = 1400;
			PlayerPrefs.SetInt("totaltyres", PlayerPrefs.GetInt("totaltyres") + intPointValue);
			PlayerPrefs.Save ();
		}
		else if (purchase == productIdentifiers[3])
		{
			intPointValue = 2000;
			PlayerPrefs.SetInt("totaltyres", PlayerPrefs.GetInt("totaltyres") + intPointValue);
			PlayerPrefs.Save ();
		}
		else if (purchase == productIdentifiers[4])
		{
			intPointValue = 3000;
			PlayerPrefs.SetInt("totaltyres", PlayerPrefs.GetInt("totaltyres") + intPointValue);
			PlayerPrefs.Save ();
		}
		// Unity's object truth test skips the label update when no label is assigned or it has
		// been destroyed.
		if (tmTotaltyres)
		{
			tmTotaltyres.text	= PlayerPrefs.GetInt("totaltyres").ToString();
		}
		
	}
	
	/// <summary>
	/// The message popup stays open with the failure text. Because isSuccess is false, Done will
	/// reopen the store or return to the scene.
	/// </summary>
	private void purchaseFailedEvent () {
		
		isSuccess = false;
		btnStoreMessageDone.SetActive(true);
		tmStoreMsg.text	= "Oops!\n Purchase failed"; 
		
	}

	
	// Logging
	protected void AppendResult (string _result)
	{
		// Adds one line to the in-memory result log started by AddNewResult.
		m_results.Add(_result);
	}
	
	protected void AddNewResult (string _result)
	{
		// Clears earlier lines so the log only describes the latest transaction.
		m_results.Clear();
		m_results.Add(_result);
	}
	
	protected void AddExtraInfoTexts (params string[] _infoTexts)
	{
		// A null array is ignored and the previous texts are kept.
		if(_infoTexts == null)
			return;
		
		m_additionalInfoTexts		= _infoTexts;
	}
	
	
	private List<string> m_results		= new List<string>();
	
	
	
	// API 
	public bool IsAvailable ()
	{
		return NPBinding.Billing.IsAvailable();
	}
	
	
	/// <summary>
	/// Asynchronous: the reply arrives through DidFinishRequestForBillingProductsEvent in
	/// OnDidFinishRequestForBillingProducts.
	/// </summary>
	public void RequestBillingProducts (BillingProduct[] _products)
	{
		NPBinding.Billing.RequestForBillingProducts(_products);
		Debug.Log("Request Fetch Products == " + _products);
	}
	
	
	
	public bool CanMakePayments ()
	{
		return NPBinding.Billing.CanMakePayments();
	}
	

	
	/// <summary>
	/// Asynchronous: the outcome arrives through DidFinishProductPurchaseEvent in
	/// OnDidFinishProductPurchase.
	/// </summary>
	public void BuyProduct (BillingProduct _product)
	{
		NPBinding.Billing.BuyProduct(_product);
	}
	
	
	public bool IsProductPurchased (BillingProduct _product)
	{
		return NPBinding.Billing.IsProductPurchased(_product);
	}
	
	

	
	// Helper methods
	public BillingProduct GetCurrentProduct ()
	{
		// Throws when m_products is null or empty.
		return m_products[m_productIter];
	}
	
	public void GotoNextProduct ()
	{
		m_productIter++;
		
		// With 5 products the index goes 4 to 5 and wraps to 0.
		if (m_productIter >= m_products.Length)
			m_productIter	= 0;
	}
	
	public void GotoPreviousProduct ()
	{
		m_productIter--;
		
		// With 5 products the index goes 0 to -1 and wraps to 4.
		if (m_productIter < 0)
			m_productIter	= m_products.Length - 1;
	}
	
	public int GetProductsCount ()
	{
		return m_products.Length;
	}
	
	
	
	// Event handlers
	public void OnDidFinishRequestForBillingProducts (BillingProduct[] _products, string _error)
	{
		Debug.Log("Billing products request finished. Error = {0}. = " + _error.GetPrintableString());
		
		// A null array changes no UI, so the loading message stays with Done hidden.
		if (_products != null)
		{
			m_productRequestFinished	= true;
			
			Debug.Log("Totally {0} billing products information were received. = " + _products.Length);
			foreach (BillingProduct _currentProduct in _products)
			{
				Debug.Log("_currentProduct name == " + _currentProduct.ProductIdentifier);
			}
			// Tests the configured m_products, not the received array. When it is non-empty, the
			// loading message shrinks away and the store list opens.
			if (m_products.Length > 0)
			{
				iTween.ScaleTo(popupStoreMessage, iTween.Hash(
												 "y",0,"time",.15f,"easetype",iTween.EaseType.linear, 
												 "oncomplete", "doAnim", 
												 "oncompleteparams", popupStoreMessage, 
												 "oncompletetarget", storeScript,
												  "ignoretimescale", true
												 ));
				popupStore.SetActive(true);
				iTween.ScaleTo(popupStore, iTween.Hash(
												   "y",1,"time",.2f,
												   "easetype",iTween.EaseType.linear, 
												   "ignoretimescale",true));
			}
			else
			{
				btnStoreMessageDone.SetActive(true);
				tmStoreMsg.text	= "Products not available for purchase\nTry later..."; 
			}
		}
	}
	
	
	/// <summary>
	/// Logs the transaction into m_results, then picks one outcome. The do/while(false) block lets
	/// each break skip the remaining checks.
	/// </summary>
	private void OnDidFinishProductPurchase (BillingTransaction _transaction)
	{
		// Add new result
		AddNewResult("Received product purchase response.");
		
		AppendResult("Product Identifier = " + _transaction.ProductIdentifier);
		AppendResult("Transaction State = " + _transaction.TransactionState);
		AppendResult("Verification State = " + _transaction.VerificationState);
		AppendResult("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
		AppendResult("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
		AppendResult("Transaction Identifier = " + _transaction.TransactionIdentifier);
		AppendResult("Transaction Receipt = " + _transaction.TransactionReceipt);
		AppendResult("Error = " + _transaction.Error.GetPrintableString());
		
		do
		{
			if (_transaction == null)
			{
				break;
			}
			// Only a verified transaction can credit tyres: PURCHASED credits, FAILED shows the
			// failure text, RESTORED does nothing. Other states change no UI.
			if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
			{
			
				if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
				{
					
					Debug.Log ("Transatiobn== " + _transaction.ProductIdentifier);
					purchaseSucceededEvent (_transaction.ProductIdentifier);
					
		
					break;
				}
				if (_transaction.TransactionState == eBillingTransactionState.FAILED) 
				{
					purchaseFailedEvent();
					break;
				}

				if (_transaction.TransactionState == eBillingTransactionState.RESTORED)
				{
					break;
				}
			}
			// A failed verification is reported as a failed purchase whatever the transaction
			// state.
			if (_transaction.VerificationState == eBillingTransactionVerificationState.FAILED)
			{
				purchaseFailedEvent();
				break;
			}
		} while (false);
	}
	/// <summary>
	/// Logs each restored transaction. Only the first tyre identifier sets isSuccess; the listed
	/// cash identifiers are only logged.
	/// </summary>
	private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
	{
		Debug.Log("Received restore purchases response. Error = {0}. =" + _error.GetPrintableString());
		
		if (_transactions != null)
		{
			Debug.Log("Count of transaction information received = {0}. = " + _transactions.Length);
			
			foreach (BillingTransaction _transaction in _transactions)
			{
				Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
				Debug.Log("Transaction State = " + _transaction.TransactionState);
				Debug.Log("Verification State = " + _transaction.VerificationState);
				Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
				Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
				Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
				Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);
				Debug.Log("Error = " + _transaction.Error.GetPrintableString());		
				
				if (_transaction.ProductIdentifier == productIdentifiers[0])
				{
					 isSuccess = true;
				}
				
				else if(_transaction.ProductIdentifier == "cash.3000")
					{
						Debug.Log("Restore cash 3000");
					}
				else if(_transaction.ProductIdentifier == "cash.7000")
					{
						Debug.Log("Restore cash 7000");
					}
				else if(_transaction.ProductIdentifier == "cash.15000")
					{
						Debug.Log("Restore cash 15000");
					}
				else if(_transaction.ProductIdentifier == "cash.31000")
					{
						Debug.Log("Restore cash 31000");
					}
				else if(_transaction.ProductIdentifier == "cash.63000")
					{
						Debug.Log("Restore cash 63000");
					}
				else if(_transaction.ProductIdentifier == "cash.127000")
					{
						Debug.Log("Restore cash 127000");
					}
			}
		}
		else
		{
			Debug.Log("transaction information null");
		}
		Debug.Log("restoreTransactionsFinished");
	}
	#endregion
	
	
}
