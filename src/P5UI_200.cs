/*
 * Wires the invite and share buttons. Sharing builds a comma-separated summary from localized
 * labels, each followed by the max level, reincarnation count and max pet level, and passes it to
 * shareToFB. Inviting opens a friend invite. When friends come back, it reports a coin earn equal
 * to the number invited to the server. After the server replies without error, it credits the same
 * amount locally and shows a notice.
 */
using UnityEngine;

public class P5UI_200 : MonoBehaviour {


	public UITexture m_HeadTexture;
	public UISprite m_TitleBack;
	public UISprite m_TitleWord1;
	public UISprite m_TitleWord2;
	public UISprite m_TitleWord3;

	public UILabel m_HighestGold;
	public UILabel m_FriendGold;
	public UILabel m_GoldName;

	public UILabel m_HighestTai;
	public UILabel m_FriendTai;
	public UILabel m_TaiName;

	public UISprite m_InviteIcon;
	public UISprite m_ShareIcon;

	public GameObject m_InviteButton;
	public GameObject m_ShareButton;

	int frdInvited;
	void Start()
	{
		Init ();
	}
	public void Init()
	{
		UIEventListener.Get(m_InviteButton).onClick = OnInviteClick;
		UIEventListener.Get(m_ShareButton).onClick = OnShareClick;
	}
	void OnShareClick(GameObject i_Go)
	{
		System.Text.StringBuilder sb=new System.Text.StringBuilder();
		sb.Append(TextLocalization.Language.text("Toplevel"));
		// "N0" formats with group separators and no decimals, so 12345 becomes "12,345" in
		// cultures that use a comma for grouping.
		sb.Append(PXSave.instance.MaxLevel.ToString("N0"));
		sb.Append(",");
		sb.Append(TextLocalization.Language.text("cohtap311"));
		sb.Append(PXSave.instance.ReincarnCount.ToString("N0"));
		sb.Append(",");
		sb.Append(TextLocalization.Language.text("cohtap312"));
		sb.Append(PXSave.instance.MaxPetLv.ToString("N0"));
		ZallaDexLogin.GameServer.shareToFB("https://play.google.com/store/apps/details?id=com.zalladex.mahjong16"
		                                  , TextLocalization.Language.text("shareTitle")
		                                  ,TextLocalization.Language.text("shareCaption")
		                                  , sb.ToString()
		                                  , "http://images.example/mahjong16.jpg");

	}
	void OnInviteClick(GameObject i_Go)
	{
		ZallaDexLogin.GameServer.inviteFB (TextLocalization.Language.text ("inviteTitle"), reqCompleted);
	}
	void reqCompleted(string err, string[] friends)
	{
		// An error, a null list or an empty friend list ends the flow without any reward.
		if (err != null) {
			return;
		}
		if (friends != null && friends.Length>0) {
			Loading.WaitShow ();
			// The count is kept in a field because CoinAdded uses it. For example, inviting 3
			// friends reports and credits 3 coins.
			frdInvited = friends.Length;
			ZallaDexLogin.GameServer.statsQuery (new ZallaDexLogin.StatsQuery (ZallaDexLogin.StatsAction.earn, InGameCurrency.coin.ToString(), frdInvited), CoinAdded);
		}
	}
	void CoinAdded(string error,string message)
	{
		Loading.Hide ();
		// The local balance is credited only after the server accepts the earn, so a failed query
		// changes nothing.
		if (error != null) {
			return;
		}
		PXSave.earnCurrency(InGameCurrency.coin,frdInvited);
		TextEffect.Notice (TextLocalization.Language.text ("getCoin") + frdInvited.ToString ("N0"));
	}
}
