/*
 * Toggles the VIP video flag on the shared game controller from a click on this object and labels
 * it "videoff" while the flag is set and "videon" while it is not.
 */
using UnityEngine;

public class VideoSwitch : MonoBehaviour
{
	public UILabel m_txt;

	private void Start()
	{
		if (PxTapGameControl.instance.m_VIPvodeo)
		{
			this.m_txt.text = TextLocalization.Language.text("videoff");
		}
		else
		{
			this.m_txt.text = TextLocalization.Language.text("videon");
		}
		UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.Sw);
	}

	private void Sw(GameObject go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click", 1f, null, 0f, null);
		// Only players whose first VIP trophy is achieved or collected may toggle; others get a
		// notice, and the label is rewritten either way.
		if (NewAtvice.VIPTrophy[0].achieved || NewAtvice.VIPTrophy[0].collected)
		{
			if (PxTapGameControl.instance.m_VIPvodeo)
			{
				PxTapGameControl.instance.m_VIPvodeo = false;
			}
			else
			{
				PxTapGameControl.instance.m_VIPvodeo = true;
			}
		}
		else
		{
			TextEffect.Notice(TextLocalization.Language.text("VIPsw"));
		}
		if (PxTapGameControl.instance.m_VIPvodeo)
		{
			this.m_txt.text = TextLocalization.Language.text("videoff");
		}
		else
		{
			this.m_txt.text = TextLocalization.Language.text("videon");
		}
	}

	/// <summary>
	/// Re-reads the current flag without toggling it, so the label can be localized again after a
	/// language change.
	/// </summary>
	public void SetLang()
	{
		if (PxTapGameControl.instance.m_VIPvodeo)
		{
			this.m_txt.text = TextLocalization.Language.text("videoff");
		}
		else
		{
			this.m_txt.text = TextLocalization.Language.text("videon");
		}
	}
}
