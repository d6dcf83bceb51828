// Stand-in for the iOS and Windows Phone 8 stores of Stan's Assets' Ultimate Mobile (IOS Native:
// IOSInAppPurchaseManager, ISN_Result, IOSStoreKitResult, InAppPurchaseState; WP8 Native:
// WP8_InAppsInitResult, WP8PurchseResponce). Neither store is here: nothing raises their events, and a
// result reads as failed.
using System;

public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }

public class ISN_Error
{
	public int Code;
	public string Description = "";
}

public class ISN_Result
{
	public bool IsSucceeded;
	public ISN_Error Error = new ISN_Error();
}

public class IOSStoreKitResult
{
	public InAppPurchaseState State = InAppPurchaseState.Failed;
	public string ProductIdentifier = "";
	public string Receipt = "";
}

public class IOSInAppPurchaseManager
{
	public static event Action<ISN_Result> OnStoreKitInitComplete;
}

public class WP8_InAppsInitResult { public bool IsSucceeded; }
public class WP8PurchseResponce { public bool IsSuccses; }
