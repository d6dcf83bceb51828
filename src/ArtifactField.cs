/*
 * Holds artifact buy and item slot references, and shows or hides its own game object.
 */
using UnityEngine;
using XmlDatabase;

public class ArtifactField : MonoBehaviour
{
    public AFBuyItem m_AFBuyItem;
    public AFItem[] m_AFItem;

    public void OpenUI()
    {
        gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        gameObject.SetActive(false);
    }
}
