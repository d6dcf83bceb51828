using System.Collections.Generic;
using UnityEngine;

/// <summary>Copies of effect prefabs made ahead of use: GetObj hands out a free (inactive) copy and shows it.</summary>
public class ObjectPool : MonoBehaviour
{
	private static ObjectPool m_Instance;

	public static ObjectPool instance
	{
		get
		{
			if (m_Instance == null) m_Instance = new GameObject("ObjectPool").AddComponent<ObjectPool>();
			return m_Instance;
		}
	}

	private Dictionary<string, List<Component>> m_Pool = new Dictionary<string, List<Component>>();

	/// <summary>Loads the prefab folder+name from Resources and makes count hidden copies of it.</summary>
	public void RegisterObj<T>(string name, string folder, int count) where T : Component
	{
		T prefab = Resources.Load<T>(folder + name);
		List<Component> copies;
		if (!m_Pool.TryGetValue(name, out copies)) m_Pool[name] = copies = new List<Component>();
		for (int i = 0; i < count; i++)
		{
			T copy = Instantiate(prefab, transform);
			copy.name = name;
			copy.gameObject.SetActive(false);
			copies.Add(copy);
		}
	}

	/// <summary>A free copy, now shown; null when every copy is in use.</summary>
	public T GetObj<T>(string name) where T : Component
	{
		List<Component> copies;
		if (!m_Pool.TryGetValue(name, out copies)) return null;
		foreach (Component copy in copies)
			if (copy != null && !copy.gameObject.activeSelf)
			{
				copy.gameObject.SetActive(true);
				return copy as T;
			}
		return null;
	}
}
