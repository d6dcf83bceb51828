// Stand-in for Dark Tonic's MasterAudio: a sound device that plays nothing. It keeps the name of the last
// sound asked for; the wait-until-finished form ends at once.
using System.Collections;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : UnityEngine.MonoBehaviour
	{
		/// <summary>The last sound the scripts played.</summary>
		public static string LastPlayed;

		public static bool PlaySoundAndForget(string sType) { LastPlayed = sType; return true; }
		public static bool PlaySoundAndForget(string sType, float volumePercentage, float? pitch, float delaySoundTime, string variationName)
		{
			return PlaySoundAndForget(sType);
		}
		public static IEnumerator PlaySoundAndWaitUntilFinished(string sType)
		{
			PlaySoundAndForget(sType);
			yield break;
		}
	}
}
