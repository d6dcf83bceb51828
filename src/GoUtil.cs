using System;
using System.Collections;
using UnityEngine;

/// <summary>Helpers on game objects (show, hide, move, run later) and on bit masks.</summary>
public static class GoUtil
{
	private static Runner m_Runner;

	public static bool HasBit(int mask, int bit)
	{
		return (mask & (1 << bit)) != 0;
	}

	public static int BitCount(int mask)
	{
		int count = 0;
		for (; mask != 0; mask &= mask - 1) {
			count++;
		}
		return count;
	}

	public static int DeleteBit(int mask, int bit)
	{
		return mask & ~(1 << bit);
	}

	public static void SetActive(this Component component, bool value)
	{
		component.gameObject.SetActive(value);
	}

	public static void SetActive<T>(this T[] components, bool value) where T : Component
	{
		foreach (T component in components) {
			component.gameObject.SetActive(value);
		}
	}

	public static void SetActive(this GameObject[] objects, bool value)
	{
		foreach (GameObject go in objects) {
			go.SetActive(value);
		}
	}

	/// <summary>Moves the object's world position to position over time seconds.</summary>
	public static void MoveTo(this GameObject go, Vector3 position, float time)
	{
		runner.StartCoroutine(Move(go.transform, position, time));
	}

	/// <summary>Calls action once after seconds (real time when realtime is set).</summary>
	public static void Delay(Action action, float seconds, bool realtime)
	{
		runner.StartCoroutine(Later(action, seconds, realtime));
	}

	private static IEnumerator Move(Transform target, Vector3 position, float time)
	{
		Vector3 from = target.position;
		for (float t = 0; t < time; t += Time.deltaTime) {
			if (target == null) yield break;
			target.position = Vector3.Lerp(from, position, t / time);
			yield return null;
		}
		if (target != null) target.position = position;
	}

	private static IEnumerator Later(Action action, float seconds, bool realtime)
	{
		if (realtime) yield return new WaitForSecondsRealtime(seconds);
		else yield return new WaitForSeconds(seconds);
		action();
	}

	// The object that runs the coroutines above; it lives across scene loads.
	private static Runner runner {
		get {
			if (m_Runner == null) {
				GameObject go = new GameObject("GoUtil");
				UnityEngine.Object.DontDestroyOnLoad(go);
				m_Runner = go.AddComponent<Runner>();
			}
			return m_Runner;
		}
	}

	private class Runner : MonoBehaviour
	{
	}
}
