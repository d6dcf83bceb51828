// Stand-in for the TextFx text-animation asset (its NGUI component): nothing is drawn; playing an
// animation does nothing.
using System;
using UnityEngine;

namespace TextFx
{
	[Serializable]
	public class TextFxAnimationManager
	{
		public void PlayAnimation() { }
	}

	public class TextFxNGUI : MonoBehaviour
	{
		[SerializeField] TextFxAnimationManager m_animationManager = new TextFxAnimationManager();
		public TextFxAnimationManager AnimationManager { get { return m_animationManager; } }
	}
}
