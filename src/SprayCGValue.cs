using System.Collections;
using UnityEngine;

/// <summary>The coins and crystals that fly from where they were won to the wallet; the amount is credited to the save.</summary>
public class SprayCGValue : MonoBehaviour
{
	public static SprayCGValue instance;

	public GameObject m_Coin;
	public GameObject m_TC;
	public Transform m_CoinTarget;
	public Transform m_TCTarget;
	public float flyTime = 0.5f;

	private void Awake()
	{
		instance = this;
		m_Coin.SetActive(false);
		m_TC.SetActive(false);
	}

	/// <summary>Credits amount coin to the save, keeps it, and sprays pieces coins from the object from.</summary>
	public void SetCoin(int pieces, double amount, GameObject from)
	{
		PXSave.earnCurrency(InGameCurrency.coin, amount);
		PXSave.save();
		Spray(m_Coin, pieces, from, m_CoinTarget);
	}

	/// <summary>Credits amount TransCrystal to the save, keeps it, and sprays pieces crystals from the object from.</summary>
	public void SetTC(int pieces, double amount, GameObject from)
	{
		PXSave.earnCurrency(InGameCurrency.TransCrystal, amount);
		PXSave.save();
		Spray(m_TC, pieces, from, m_TCTarget);
	}

	private void Spray(GameObject template, int pieces, GameObject from, Transform target)
	{
		for (int i = 0; i < pieces; i++)
		{
			GameObject piece = Instantiate(template, transform);
			piece.transform.position = from.transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0f);
			piece.SetActive(true);
			StartCoroutine(Fly(piece, target));
		}
	}

	private IEnumerator Fly(GameObject piece, Transform target)
	{
		Vector3 start = piece.transform.position;
		for (float time = 0f; time < flyTime; time += Time.deltaTime)
		{
			piece.transform.position = Vector3.Lerp(start, target.position, time / flyTime);
			yield return null;
		}
		Destroy(piece);
	}
}
