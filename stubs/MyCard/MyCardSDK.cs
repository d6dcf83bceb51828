// Stand-in for the MyCard payment SDK (the Java class tw.com.mycard.paymentsdk.unity.MyCardSDK, reached
// through AndroidJavaClass). No payment is made here: every payment is cancelled, answered as the SDK
// answers, by a PayCancel message to the named game object.
using UnityEngine;

namespace tw.com.mycard.paymentsdk.unity
{
	public static class MyCardSDK
	{
		public static void SetIsTestServer(string isTest) { }
		public static void StartPayment(string gameObjectName, string authCode)
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go != null) go.SendMessage("PayCancel", "", SendMessageOptions.DontRequireReceiver);
		}
	}
}
