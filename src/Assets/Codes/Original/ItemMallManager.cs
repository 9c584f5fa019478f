/*
 * Runs Android in-app purchases through one of four payment backends, picked by androidPayMethod,
 * as a state machine in shopStep that Update advances once per frame. Plugin callbacks registered
 * in Start move WAIT_* steps to FINISH_* steps, and Update then carries the machine from STOP
 * through init and the billing availability check to IDLE. Purchases and restores start only from
 * IDLE. From UNAVAILABLE, a request resets the machine to STOP and is held in delayPurchaseQueue
 * or restoreTransaction until IDLE handles it. A successful purchase is passed to the StartFactory
 * component as "productId,count", and status lines are shown by OnGUI for 10 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemMallManager : MonoBehaviour
{
	const bool VALIDATE_RECEIPT_IN_SANDBOX_SERVER = false; //STORE_MODEがDebugのとき、サーバDBに保存するレシートをSandbox情報とするか否か。
	
	/// <summary>
	/// Android決済手段
	/// GOOGLE_MARKET Google決済
	/// SMK ソフトバンクモバイル決済
	/// KPAY au決済
	/// ASIAPAY アジアペイ決済
	/// </summary>
	public enum AndroidPayMethod {GOOGLE_MARKET, SMK, KPAY, ASIAPAY};

	/// <summary>
	/// The key is not stored in usable form; the STOP step in Update rebuilds it character by
	/// character before passing it to IABAndroid.init.
	/// </summary>
	private string encAndroidKey = "nmBlbGtnoLKDLHGLTDD=DDFJTDC@r<G5jnw.TDD@bFFNLHGL\u007FpFtsLB<]o|RB|S\\ajDJgGuAL0`oPq|T<\u007FRSFGKV1}miMla\u007FlB6}RBW0JJCQow6}Bh]2]`_`VBNRLNgpw3awWoRj*D3m}AVbAnp34PHPRo5DchRsnLlbJ\\}QGuSg1HAs4sR\u007F7\u007FN2fww3D4KJl_k*=Vvs\u007F1G6n\u007FOjB@NlMvIGSbOGatQ74p0<@OftcRBDwV5fJPTs_i|tgQpNh3insr0|j.s_FW3]fikB.oLQT]L7qV3tt4bLURkMLO_HR<pRdmuqwufks0KGpi}OrCOH|fF0raK3}UVCq@6A1|aDl04q@mMm_A4O_Wb@1i}*oSBG7<4\\.u`nLUlkIhb5UpQA!bx53Ac!TDGDrpAL";
	// android key 長さ
	private int androidKeyLen = 392;
	
	// ゲーム名
	private string gameName = "Armorslays 2";
	// 市場ID
	private string senderId = "106360";
	//Shop用Inventory名称
	private string[] requestProductIdentifiers = new string[] {
		"com.albelix.armorslays2.money150000",
		"com.albelix.armorslays2.enegy15",
	};
	//Shop用 ユーザーに表示する名称
	private string[] requestProductTitle = new string[] {
		"$150000",
		"Enegy 15",
	};

	//Shop用 消費するアイテムならtrue　定額制ならfalse
	private bool[] requestProductIsConsumable = new bool[] {
		true,
		true,
		
	};
	

	/// <summary>
	/// Given in the 640x960 base layout. OnGUI scales only x and y, then lifts the label by its own
	/// height, so y marks the label's bottom edge.
	/// </summary>
	public Rect logMessageLRRect = new Rect(  5,955, 600, 54);

	/// <summary>
	/// MsgRequestPurchase and MsgRestoreCompleteTransaction set shopStepTime back by this amount,
	/// so the STOP step starts init on the next frame instead of waiting.
	/// </summary>
	const float CONNECT_SERVER_DELAY = 3f; // Fortumoのみ、コールバック処理を連発させないため初期化を遅らせます。Google課金の場合は0でよい
	/// <summary>
	/// Seconds the VALIDATE_PURCHASE step waits after an SMK payment result, and after each failed
	/// validation, before calling SMKPlugin.validatePaid.
	/// </summary>
	const float VALIDATE_PAY_RESULT_DELAY = 9f; //決済完了後5秒待とうと思ったが課金結果受信後すぐに決済完了判定処理を要求したほうがよさそうなので9fになっている。（5左右したい場合は14fで）
	/// <summary>
	/// Compared with &gt;= against validateTryCount, which starts at 0, so a payment that keeps
	/// failing is validated four times (one try and three retries) before it is reported as failed.
	/// </summary>
	const float VALIDATE_PAY_TRY = 3f;
	
	
	
	/// <summary>
	/// LogMessage keeps at most this many lines, dropping the oldest first, and cuts each line to
	/// MAX_LINE_LENGTH characters.
	/// </summary>
	const int MAX_RESULT_LIST = 3;
	const int MAX_LINE_LENGTH = 60;
	
	/// <remarks>
	/// Guiの基準サイズ
	/// 必ずしも全解像度にGUIが追従するわけではないため、Column, Label, Elementの
	/// View幅がこの値を超えないようにしてください。
	/// </remarks>
	const int BASE_GUI_WIDTH	= 640;
	const int BASE_GUI_HEIGHT	= 960;
	
	
	
	/// <summary>
	/// initTest holds the backend's init result and canMakePayments holds the availability result;
	/// when either is already true, Update skips the matching request.
	/// </summary>
	private bool initTest = false;
	private bool canMakePayments = false;
	/// <summary>
	/// The usual path is STOP, WAIT_INIT, FINISH_INIT, WAIT_BILLING_AVAILABLE,
	/// FINISH_BILLING_AVAILABLE, IDLE. Purchases loop WAIT_PURCHASE, then for SMK VALIDATE_PURCHASE
	/// and WAIT_VALIDATE_PURCHASE, then FINISH_PURCHASE, back to IDLE.
	/// </summary>
	enum ShopStepEnum { STOP, UNAVAILABLE, FAILED_END, WAIT_INIT, FINISH_INIT, WAIT_BILLING_AVAILABLE, FINISH_BILLING_AVAILABLE, WAIT_PRODUCT_LIST, FINISH_PRODUCT_LIST, WAIT_VALIDATE_STORED_RECEIPT, FINISH_VALIDATE_STORED_RECEIPT, IDLE, WAIT_RESTORE_TRANSACTION, FINISH_RESTORE_TRANSACTION, WAIT_PURCHASE, VALIDATE_PURCHASE, WAIT_VALIDATE_PURCHASE, FINISH_PURCHASE, WAIT_VALIDATE_NEW_RECEIPT, FINISH_VALIDATE_NEW_RECEIPT };
	private ShopStepEnum shopStep;
	/// <summary>
	/// Realtime of the last step change, used for the connect delay, the validation delay and the
	/// 120-second idle shutdown.
	/// </summary>
	private float shopStepTime = 0;
	/// <summary>
	/// Set when a restore is asked for before billing is ready; the IDLE step clears it and starts
	/// the restore.
	/// </summary>
	private bool restoreTransaction = false;

	
	
	/// <summary>
	/// アイテム課金を行う手段をここで切り替える。
	/// デフォルトはGoogle決済
	/// </summary>
	public AndroidPayMethod androidPayMethod;
	
	
	/// <summary>
	/// Lets MsgRequestPurchase repeat the SMK existence check once after FAILED_END. Nothing resets
	/// it, so the retry happens only once per component.
	/// </summary>
	private bool recheckedSMKExist=false;
	private int validateTryCount=0;
	/// <summary>
	/// Carried from paySucceededEvent to the VALIDATE_PURCHASE step, which passes its order,
	/// transaction and product values to validatePaid.
	/// </summary>
	private SMKPlugin.FrontPayResult frontPayResult; //後で使います
	
	private bool recheckedKPayExist=false;
	
	/// <summary>
	/// Holds product ids and the "!STOP!" marker. The IDLE step takes one entry per frame, in
	/// order.
	/// </summary>
	private List<string> delayPurchaseQueue;
	private List<string> logMessageList;
	private string concatLogMessage;
	private float lastLogMessageTime = 0f;
	
	/// <summary>
	/// Taken from the same GameObject in Start; purchaseSuccessful needs it to grant items.
	/// </summary>
	StartFactory factoryScript;

	//Startの前に走る
	static bool gInitTest = false;
	/// <summary>
	/// Start copies these into initTest and canMakePayments, so results recorded before this
	/// component starts are not lost.
	/// </summary>
	static bool gCanMakePayments = false;

	public static string gameIdentifier = "com.albelix.armorslays2";

	/// <summary>
	/// Also used by LeaderboardButton to build the Game Center leaderboard id.
	/// </summary>
	public static string productPrefix = gameIdentifier + ".";

	/// <summary>
	/// Routes every backend's callbacks to shared handlers; an SMK duplicate payment is treated as
	/// a success. shopStep starts at UNAVAILABLE, which Update does not handle, so nothing connects
	/// until a purchase or restore request arrives.
	/// </summary>
	void Start()
	{
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSuccessful;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelled;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefunded;
		IABAndroidManager.purchaseFailedEvent += purchaseFailed;
		IABAndroidManager.transactionsRestoredEvent += restoreTransactionsFinished;
		IABAndroidManager.transactionRestoreFailedEvent += restoreTransactionsFailed;

		SMKPluginMsgManager.checkSMKExistDelegateEvent += billingSupportedEvent;
		SMKPluginMsgManager.payFailedDelegateEvent += purchaseFailed;
		SMKPluginMsgManager.paySucceededDelegateEvent += paySucceededEvent;
		SMKPluginMsgManager.validatePaidDelegateEvent += validatePaidDelegateEvent;
		SMKPluginMsgManager.duplicatePaidDelegateEvent += purchaseSuccessful;

		KPayPluginMsgManager.checkKPayExistEvent += billingSupportedEvent;
		KPayPluginMsgManager.paySuccessfulEvent += purchaseSuccessful;
		KPayPluginMsgManager.payFailedEvent += purchaseFailed;

		AsiaPayPluginMsgManager.purchaseCancelledEvent += purchaseCancelled;
		AsiaPayPluginMsgManager.purchaseSuccessfulEvent += purchaseSuccessful;
		AsiaPayPluginMsgManager.purchaseFailedEvent += purchaseFailed;


		initTest = false;
		shopStep = ShopStepEnum.UNAVAILABLE; 

		//シーンをまたぐとstartよりも前に初期化するとしても決済実行できない問題がおきる。
		//GoogleVerifyDemoのようにDontDestroyOnloadで移る訳でないので、Initializesから遅れて通知された値に変更を適応してみる。
        initTest = gInitTest; 
	    canMakePayments = gCanMakePayments;
		
		shopStepTime = Time.realtimeSinceStartup;
		lastLogMessageTime = Time.time;
		delayPurchaseQueue = new List<string>();
		factoryScript = this.GetComponent("StartFactory")as StartFactory;
	}

	/// <summary>
	/// Removes exactly the handlers Start added, so the plugins' static events do not keep calling
	/// a disabled component.
	/// </summary>
	void OnDisable()
	{
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSuccessful;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelled;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefunded;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailed;
		IABAndroidManager.transactionsRestoredEvent -= restoreTransactionsFinished;
		IABAndroidManager.transactionRestoreFailedEvent -= restoreTransactionsFailed;
		
		SMKPluginMsgManager.checkSMKExistDelegateEvent -= billingSupportedEvent;
		SMKPluginMsgManager.payFailedDelegateEvent -= purchaseFailed;
		SMKPluginMsgManager.paySucceededDelegateEvent -= paySucceededEvent;
		SMKPluginMsgManager.validatePaidDelegateEvent -= validatePaidDelegateEvent;
		SMKPluginMsgManager.duplicatePaidDelegateEvent -= purchaseSuccessful;

		KPayPluginMsgManager.checkKPayExistEvent -= billingSupportedEvent;
		KPayPluginMsgManager.paySuccessfulEvent -= purchaseSuccessful;
		KPayPluginMsgManager.payFailedEvent -= purchaseFailed;
		
		AsiaPayPluginMsgManager.purchaseCancelledEvent -= purchaseCancelled;
		AsiaPayPluginMsgManager.purchaseSuccessfulEvent -= purchaseSuccessful;
		AsiaPayPluginMsgManager.purchaseFailedEvent -= purchaseFailed;
	}
	
	void Update()
	{
		// WAIT_* steps have no case here; they change only when a plugin callback arrives.
		switch(shopStep) {
		case ShopStepEnum.STOP:
			if (initTest) {
				shopStep = ShopStepEnum.FINISH_INIT;
				shopStepTime = Time.realtimeSinceStartup;
			} 
			else if (Time.realtimeSinceStartup > shopStepTime + CONNECT_SERVER_DELAY && requestProductIdentifiers.Length>0) {
				shopStep = ShopStepEnum.WAIT_INIT;
				shopStepTime = Time.realtimeSinceStartup;
				LogMessage("starting In App Billing");
				if (androidPayMethod==AndroidPayMethod.GOOGLE_MARKET)
				{
					// google market key を復号
					char[] codeCharArray = new char[androidKeyLen] ;
					for ( int i = 0; i < androidKeyLen; i++ ) {
						// Each output character i comes from the stored string at index i XOR 13
						// and has its code XOR'd with 5.
						codeCharArray[i] = (char)((int)encAndroidKey[i ^ 13] ^ 5);
					}
					string googleMarketKey = new string(codeCharArray) ;
					
					IABAndroid.init(googleMarketKey);
				}
				else {
					if (androidPayMethod==AndroidPayMethod.SMK)
						SMKPlugin.init(gameName, senderId);
					if (androidPayMethod==AndroidPayMethod.KPAY)
						KPayPlugin.init();
					if (androidPayMethod==AndroidPayMethod.ASIAPAY)
					{
						AsiaPayPlugin.init(gameIdentifier);
						// AsiaPay has no support check, so support is reported at once. Because
						// shopStep is already WAIT_INIT, this moves to FINISH_INIT in the same
						// frame.
						billingSupportedEvent(true);
					}
				}
			}
			break;
		case ShopStepEnum.FINISH_INIT:
			if (!initTest) {
				shopStep = ShopStepEnum.FAILED_END;
				shopStepTime = Time.realtimeSinceStartup;
				LogMessage("In app billing not supported");
				// A failed init drops queued purchases and any pending restore; they are not
				// retried automatically.
				delayPurchaseQueue.Clear();
				restoreTransaction = false;
			} 
			else {
				LogMessage("In app billing supported");
				if (canMakePayments) {
					shopStep = ShopStepEnum.FINISH_BILLING_AVAILABLE;
					shopStepTime = Time.realtimeSinceStartup;
				} 
				else {
					shopStep = ShopStepEnum.WAIT_BILLING_AVAILABLE;
					shopStepTime = Time.realtimeSinceStartup;
					LogMessage("start connecting to In app billing server");
					if (androidPayMethod==AndroidPayMethod.GOOGLE_MARKET)
						IABAndroid.startCheckBillingAvailableRequest();
					else
					{
						if (androidPayMethod==AndroidPayMethod.SMK)
							SMKPlugin.checkSMKExist();
						if (androidPayMethod==AndroidPayMethod.KPAY)
							KPayPlugin.isKPayExist();
						if (androidPayMethod==AndroidPayMethod.ASIAPAY)
						{
							// While in WAIT_BILLING_AVAILABLE, this immediately sets
							// canMakePayments and moves on to FINISH_BILLING_AVAILABLE.
							billingSupportedEvent(true);
						}
					}
				}
			}
			break;
		case ShopStepEnum.FINISH_BILLING_AVAILABLE:
			if (!canMakePayments) {
				shopStep = ShopStepEnum.UNAVAILABLE;
				shopStepTime = Time.realtimeSinceStartup;
				LogMessage("In app billing currently not available");
				delayPurchaseQueue.Clear();
				restoreTransaction = false;
			} 
			else {
				shopStep = ShopStepEnum.IDLE;
				shopStepTime = Time.realtimeSinceStartup;
				LogMessage("In app billing server is connected");
			}
			break;
		case ShopStepEnum.VALIDATE_PURCHASE:
			// Reached only through the SMK paySucceededEvent path.
			if (Time.realtimeSinceStartup > shopStepTime + VALIDATE_PAY_RESULT_DELAY) {
				shopStep = ShopStepEnum.WAIT_VALIDATE_PURCHASE;
				shopStepTime = Time.realtimeSinceStartup;
				LogMessage("validating purchased status");
				SMKPlugin.validatePaid(frontPayResult.orderNo, frontPayResult.transNo, frontPayResult.productIdentifier);

			}
			break;
		// FINISH_RESTORE_TRANSACTION and FINISH_PURCHASE return to IDLE one frame later, which
		// also restarts the 120-second idle timer.
		case ShopStepEnum.FINISH_RESTORE_TRANSACTION:
			shopStep = ShopStepEnum.IDLE;
			shopStepTime = Time.realtimeSinceStartup;
			break;
		case ShopStepEnum.FINISH_PURCHASE:
			shopStep = ShopStepEnum.IDLE;
			shopStepTime = Time.realtimeSinceStartup;
			break;
		// Each frame does one thing in priority order: a queued request, then a pending restore,
		// then shutting billing down after 120 seconds with no step change.
		case ShopStepEnum.IDLE:
			if (delayPurchaseQueue.Count > 0) {
				string s = delayPurchaseQueue[0];
				delayPurchaseQueue.RemoveAt(0);
				// "!STOP!" is the marker MsgStopBillingService queues when asked to stop while a
				// transaction is in progress.
				if (s.Equals("!STOP!"))
					MsgStopBillingService();
				else
					MsgRequestPurchase(s);
			} 
			else if(restoreTransaction) {
				restoreTransaction = false;
				MsgRestoreCompleteTransaction();
			} 
			else if (Time.realtimeSinceStartup - shopStepTime > 120f) {
				MsgStopBillingService();
			}
			break;
		}
	}
	
	
	public void OnGUI()
	{
		if (!string.IsNullOrEmpty(concatLogMessage))
		{
			// The log disappears 10 seconds after the last LogMessage call but is not cleared, so
			// a new message brings back the full list.
			if(Time.time - lastLogMessageTime < 10)
			{
				UnityEngine.Rect rect = getGUIRect();
				GUI.BeginGroup(rect);
				
				UnityEngine.Rect rect2 = ScaleRectLeftTop(logMessageLRRect, rect);
				rect2.y -= rect2.height;
				GUI.Label(rect2, concatLogMessage);
				
				GUI.EndGroup();
			}
		}
	}

	
	/// <summary>
	/// True only in IDLE. GetShopIdle also counts the not-connected resting steps as idle.
	/// </summary>
	public bool IsIdle()
	{
		return (shopStep==ShopStepEnum.IDLE);
	}

	public void LogMessage(string logStr)
	{
		if (logMessageList == null) logMessageList = new List<string>();
		// Lines shorter than MAX_LINE_LENGTH are added as they are; longer ones keep their first
		// 60 characters.
		if (logMessageList.Count >= MAX_RESULT_LIST) logMessageList.RemoveAt(0);
		if (logStr.Length < MAX_LINE_LENGTH)
			logMessageList.Add(logStr);
		else
			logMessageList.Add(logStr.Remove(MAX_LINE_LENGTH));
		concatLogMessage = string.Join("\n", logMessageList.ToArray());
		lastLogMessageTime = Time.time;
	}
	
	/// <summary>
	/// Looks the id up in the parallel requestProductIdentifiers and requestProductTitle arrays; an
	/// unknown id is returned unchanged.
	/// </summary>
	public string translateProductTitle(string productIdentifier)
	{
		for (int i=0;i<requestProductIdentifiers.Length ;i++)
		{
			if (productIdentifier.Equals(requestProductIdentifiers[i]))
			{
				return requestProductTitle[i];
			}
		}
		
		return productIdentifier;
	}

	/// <summary>
	/// 入力された　アイテム名　がリストにあるかどうかを返す
	/// </summary>
	public bool isValidProduct(string productIdentifier)
	{
		for (int i=0;i<requestProductIdentifiers.Length ;i++)
		{
			if (productIdentifier.Equals(requestProductIdentifiers[i]))
			{
				return true;
			}
		}
		
		return false;
	}


	public bool isProductIdentifierConsumable(string productIdentifier)
	{
		// Bounded by both arrays, so an id with no consumable entry, or an unknown id, gives
		// false.
		for (int i=0;i<requestProductIdentifiers.Length && i<requestProductIsConsumable.Length;i++)
		{
			if (productIdentifier.Equals(requestProductIdentifiers[i]))
			{
				return requestProductIsConsumable[i];
			}
		}
		
		return false;
	}
	
	//購入リクエスト
	public void MsgRequestPurchase(string productIdentifier)
	{
		// What happens depends on the current step. UNAVAILABLE restarts the connection and queues
		// the id. FAILED_END allows one SMK or KPay recheck. IDLE starts the payment. Any other
		// step only logs.
		Debug.Log("MsgRequestPurchase "+productIdentifier);
		if (shopStep == ShopStepEnum.UNAVAILABLE) {
			shopStep = ShopStepEnum.STOP;
			// Setting the time back by CONNECT_SERVER_DELAY makes the STOP step start init on the
			// next frame.
			shopStepTime = Time.realtimeSinceStartup - CONNECT_SERVER_DELAY;
			delayPurchaseQueue.Add(productIdentifier);
		} 
		else if (shopStep == ShopStepEnum.FAILED_END) {
			// Stays true for Google and AsiaPay, and for SMK or KPay once their single recheck has
			// been used, which leaves the step at FAILED_END.
			bool failEnd=true;
			if (androidPayMethod==AndroidPayMethod.SMK && !recheckedSMKExist)
			{
				recheckedSMKExist=true;
				shopStep = ShopStepEnum.WAIT_BILLING_AVAILABLE;
				shopStepTime = Time.realtimeSinceStartup;
				LogMessage("try reconnecting to In app billing server");
				SMKPlugin.checkSMKExist();
				failEnd=false;
			}
			if (androidPayMethod==AndroidPayMethod.KPAY && !recheckedKPayExist)
			{
				recheckedKPayExist=true;
				shopStep = ShopStepEnum.WAIT_BILLING_AVAILABLE;
				shopStepTime = Time.realtimeSinceStartup;
				LogMessage("try reconnecting to In app billing server");
				KPayPlugin.isKPayExist();
				failEnd=false;
			}
			if (failEnd)
				LogMessage("products are not available for sale");
		}
		else if (shopStep == ShopStepEnum.IDLE) {

            // Ids outside requestProductIdentifiers are refused without calling any backend.
            if (!isValidProduct(productIdentifier))
			{
				LogMessage("product is not available for sale");
			}
			else
			{
				LogMessage(string.Format("purchasing {0} ...", translateProductTitle(productIdentifier)));
				shopStep = ShopStepEnum.WAIT_PURCHASE;
				shopStepTime = Time.realtimeSinceStartup;

                if(androidPayMethod==AndroidPayMethod.GOOGLE_MARKET)
				IABAndroid.purchaseProduct(productIdentifier);
				else
				{
					if (androidPayMethod==AndroidPayMethod.SMK)
						SMKPlugin.pay(productIdentifier);
					if (androidPayMethod==AndroidPayMethod.KPAY)
						KPayPlugin.pay(productIdentifier);
					if (androidPayMethod==AndroidPayMethod.ASIAPAY)
						AsiaPayPlugin.pay(productIdentifier);
				}
			}
		} 
		else if (shopStep==ShopStepEnum.STOP && !canMakePayments) {
			// Reached when init was already started in STOP but the backend has not yet reported
			// availability.
			LogMessage("cannot make payment");
		}
		else {
			LogMessage("busy connecting to server, please try again later");
		}
	}
	
	//アイテム課金サービスの停止要請
	public void MsgStopBillingService()
	{
		// Resting steps ignore the request. IDLE stops at once. A step in progress gets a "!STOP!"
		// marker that IDLE handles after any earlier queued ids.
		switch(shopStep)
		{
		case ShopStepEnum.STOP:
		case ShopStepEnum.UNAVAILABLE:
		case ShopStepEnum.FAILED_END:
			break;
		case ShopStepEnum.IDLE:
			shopStep = ShopStepEnum.UNAVAILABLE;
			shopStepTime = Time.realtimeSinceStartup;
			if (androidPayMethod==AndroidPayMethod.GOOGLE_MARKET)
			{
				LogMessage("end In App Billing");
				IABAndroid.stopBillingService();
			}
			else
			{
				//Do nothing
			}
			// Clearing both flags makes the next request go through init and the availability
			// check again.
			canMakePayments = false;
			initTest = false;
			break;
		default:
			delayPurchaseQueue.Add("!STOP!");
			break;
		}
	}
	
	/// <summary>
	/// Shared by the Google, SMK and KPay support callbacks and by the direct AsiaPay calls. The
	/// meaning of isSupported depends on which WAIT step is active, and in any other step it is
	/// only logged.
	/// </summary>
	void billingSupportedEvent( bool isSupported )
	{
		if(shopStep == ShopStepEnum.WAIT_INIT) {
			initTest = isSupported;
			shopStep = ShopStepEnum.FINISH_INIT;
			shopStepTime = Time.realtimeSinceStartup;
		}
		else if (shopStep == ShopStepEnum.WAIT_BILLING_AVAILABLE) {
			canMakePayments = isSupported;
			shopStep = ShopStepEnum.FINISH_BILLING_AVAILABLE;
			shopStepTime = Time.realtimeSinceStartup;
		}
		else {
			LogMessage("billingSupportedEvent " + isSupported);
		}
	}
	
	/// <summary>
	/// Also called by validatePaidDelegateEvent to report validation failures. It changes the step
	/// only while in WAIT_PURCHASE.
	/// </summary>
	void purchaseFailed(string error)
	{
		LogMessage("purchase failed: " + error);
		if (shopStep == ShopStepEnum.WAIT_PURCHASE) {
			shopStep = ShopStepEnum.FINISH_PURCHASE;
			shopStepTime = Time.realtimeSinceStartup;
		}
	}

	void purchaseCancelled(string productIdentifier)
	{
		LogMessage("purchase cancelled");
		if (shopStep == ShopStepEnum.WAIT_PURCHASE) {
			shopStep = ShopStepEnum.FINISH_PURCHASE;
			shopStepTime = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// For SMK, payment success is not final; the purchase moves to VALIDATE_PURCHASE and is
	/// granted only after validatePaid confirms it.
	/// </summary>
	void paySucceededEvent(SMKPlugin.FrontPayResult frontPayResult)
	{
		LogMessage("received purchase ok status, please wait a while");
		if (shopStep == ShopStepEnum.WAIT_PURCHASE) {
			shopStep=ShopStepEnum.VALIDATE_PURCHASE;
			shopStepTime = Time.realtimeSinceStartup;
			validateTryCount=0;
			this.frontPayResult=frontPayResult;
		}
	}
	
	/// <summary>
	/// validate 0 means failure; any other value is treated as success.
	/// </summary>
	void validatePaidDelegateEvent(string productIdentifier, string orderNo, string transNo, int validate)
	{
		LogMessage("validate purchase result: " + (validate==1));
		if (shopStep == ShopStepEnum.WAIT_VALIDATE_PURCHASE) {
			// Setting WAIT_PURCHASE first lets purchaseFailed and purchaseSuccessful make their
			// normal move to FINISH_PURCHASE. The retry branch then overrides it with
			// VALIDATE_PURCHASE.
			shopStep = ShopStepEnum.WAIT_PURCHASE;
			if (validate==0) {
				if (validateTryCount>=VALIDATE_PAY_TRY) {
					purchaseFailed("validate failed");
					validateTryCount=0;
				} 
				else{
					purchaseFailed("validate failed, retrying, please wait");
					shopStep = ShopStepEnum.VALIDATE_PURCHASE;
					shopStepTime = Time.realtimeSinceStartup;
					validateTryCount++;
				}
			} 
			else {
				purchaseSuccessful(productIdentifier);
			}
		}
	}
	
	/// <summary>
	/// Grants the item even when no purchase is being waited for, for example after an SMK
	/// duplicate payment. For the energy product the message is
	/// "com.albelix.armorslays2.enegy15,1".
	/// </summary>
	void purchaseSuccessful(string productIdentifier)
	{
        int purchaseNum = 1;
        
		LogMessage(string.Format("{0} is purchased", translateProductTitle(productIdentifier)));
		
		if(shopStep == ShopStepEnum.WAIT_PURCHASE) {
			shopStep = ShopStepEnum.FINISH_PURCHASE;
			shopStepTime = Time.realtimeSinceStartup;
		}
		

        factoryScript.MsgProductPurchased(productIdentifier+","+purchaseNum);

	}
	
	/// <summary>
	/// Only logs and ends the wait; no item is taken back here.
	/// </summary>
	void purchaseRefunded(string productIdentifier)
	{
		LogMessage("purchase is refunded");
		if (shopStep == ShopStepEnum.WAIT_PURCHASE) {
			shopStep = ShopStepEnum.FINISH_PURCHASE;
			shopStepTime = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// This handler and restoreTransactionsFinished both end the restore the same way; Update then
	/// returns to IDLE.
	/// </summary>
	void restoreTransactionsFailed(string error)
	{
		LogMessage("restore transaction failed: " + error);
		if (shopStep == ShopStepEnum.WAIT_RESTORE_TRANSACTION) {
			shopStep = ShopStepEnum.FINISH_RESTORE_TRANSACTION;
			shopStepTime = Time.realtimeSinceStartup;
		}
	}
	
	void restoreTransactionsFinished()
	{
		LogMessage("finish restoring transaction");
		if (shopStep == ShopStepEnum.WAIT_RESTORE_TRANSACTION) {
			shopStep = ShopStepEnum.FINISH_RESTORE_TRANSACTION;
			shopStepTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// 購入履歴の復元処理
	/// </summary>
	public void MsgRestoreCompleteTransaction()
	{
		if (androidPayMethod != AndroidPayMethod.GOOGLE_MARKET) return; //ソフトバンク決済では払い戻しが起きることはないし、Google Play StoreのようにQuery機能もない。
		// Uses the same UNAVAILABLE, IDLE and busy branches as MsgRequestPurchase, but keeps a
		// pending restore as a flag instead of a queue entry.
		if (shopStep == ShopStepEnum.UNAVAILABLE) {
			shopStep = ShopStepEnum.STOP;
			shopStepTime = Time.realtimeSinceStartup - CONNECT_SERVER_DELAY;
			restoreTransaction = true;
		} 
		else if (shopStep == ShopStepEnum.IDLE) {
			shopStep = ShopStepEnum.WAIT_RESTORE_TRANSACTION;
			shopStepTime = Time.realtimeSinceStartup;
			LogMessage("start restoring transaction");
			IABAndroid.restoreTransactions();
		} 
		else if (shopStep==ShopStepEnum.STOP && !canMakePayments) {  
			LogMessage("cannot make payment");
		}
		else {
			LogMessage("busy connecting to server, please try again later");
		}
	}
	
	
	/*********************************/
	/* Gui (Coordinate Functions)    */
	/*********************************/
	static UnityEngine.Rect getGUIRect()
	{
		// Returns the largest 640:960-shaped rect that fits the screen. On 1080x1920, 1080*960 <=
		// 1920*640, so the rect is 1080x1620 at the top. On 1536x2048 the width is 2048*640/960 =
		// 1365 (integer division), centred at x 85.5.
		if ( (Screen.width  * BASE_GUI_HEIGHT) <= (Screen.height * BASE_GUI_WIDTH ) ){
			return new UnityEngine.Rect(0, 0, Screen.width, Screen.width * BASE_GUI_HEIGHT / BASE_GUI_WIDTH );
		} else {
			float width = Screen.height * BASE_GUI_WIDTH / BASE_GUI_HEIGHT;
			return new UnityEngine.Rect((Screen.width - width) / 2, 0, width, Screen.height);
		}
	}

	/// <summary>
	/// Scales only the position from base coordinates into multiRect; width and height stay in
	/// pixels.
	/// </summary>
	static UnityEngine.Rect ScaleRectLeftTop(UnityEngine.Rect srcRect, UnityEngine.Rect multiRect)
	{
		return new UnityEngine.Rect(  srcRect.x * multiRect.width  / BASE_GUI_WIDTH,
		                              srcRect.y * multiRect.height / BASE_GUI_HEIGHT,
		                              srcRect.width,
		                              srcRect.height);
	}
	
	/// <summary>
	/// True in the resting steps (not connected, failed or idle) and false while init, a purchase
	/// or a restore is in progress.
	/// </summary>
	public bool GetShopIdle()
	{
		switch(shopStep)
		{
		case ShopStepEnum.STOP:
		case ShopStepEnum.UNAVAILABLE:
		case ShopStepEnum.FAILED_END:
		case ShopStepEnum.IDLE: 
			return true;
		default :
			return false;
		}
	}
}
