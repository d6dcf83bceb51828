using UnityEngine;
using UnityEngine.StandIn;

namespace Start
{
	/// <summary>The scenes' root objects, as the Unity scenes hold them (the scenes themselves are not written).</summary>
	public static class Scenes
	{
		public static void Register()
		{
			Runtime.AddScene("first", First);
			Runtime.AddScene("loading", Loading);
		}

		/// <summary>The first scene: the loader of the scene "loading".</summary>
		static void First()
		{
			new GameObject("ObbFirstLoadScene").AddComponent<ObbFirstLoadScene>();
		}

		/// <summary>The scene "loading": the game's controllers, forms and panels.</summary>
		static void Loading()
		{
			GameObject loading = new GameObject("Loading");
			loading.AddComponent<Loading>();
			GameObject label = Child(loading, "Label");
			label.AddComponent<UILabel>();
			label.AddComponent<LoadingLabel>();
			EventPanel eventPanel = new GameObject("EventPanel").AddComponent<EventPanel>();
			eventPanel.m_ToggleBtn = Child(eventPanel.gameObject, "m_ToggleBtn").AddComponent<UIToggle>();
			eventPanel.m_ToggleBtn.onChange.Add(new EventDelegate(eventPanel, "CheckShowState")); // as the scene wires it
			new GameObject("P5UI_Act").AddComponent<P5UI_Act>();

			// the game's title, in the player's language
			GameObject title = new GameObject("Title");
			title.AddComponent<UILabel>();
			AlternativeTerms terms = title.AddComponent<AlternativeTerms>();
			terms.Chinese = "十六張麻將";
			terms.English = "16-Tile Mahjong";

			new GameObject("PXHUD").AddComponent<PXHUD>();
			new GameObject("TextEffect").AddComponent<TextEffect>();
			new GameObject("SprayCGValue").AddComponent<SprayCGValue>();
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}
}
