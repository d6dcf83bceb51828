// Stand-in for the game's ad SDK wrapper (ZallaDexAds.AdsController over Unity Ads, AppLovin, AdMob and
// Chartboost): no ad network is here. Asking for an ad shows nothing, and no ad is ever reported finished.
namespace ZallaDexAds
{
	public class AdsController
	{
		static AdsController m_Instance;
		public static AdsController instance { get { return m_Instance ?? (m_Instance = new AdsController()); } }

		public void ShowPetReUnityAd() { }
		public static void showApplovin() { }
		public static void showAdmob() { }
		public static void showChartboost() { }
		public static void BilOsanaShowADS(bool a, bool b, bool c) { }
	}
}
