/*
 * Button handler that switches the open mall to the gem-pack tab, shows loading for one second,
 * then hides this object's parent.
 */
using UnityEngine;
using System.Collections;

public class P5UI_210gobuygem : MonoBehaviour {
    public GameObject gobuygem;

    void Awake() {
        UIEventListener.Get(gobuygem).onClick = gobuygemlist;

    }
    void gobuygemlist(GameObject button) {
        P5UI_210_Mall.Instance.m_OptionUI.value = TextLocalization.Language.text("21003");
        Loading.WaitShow();
        StartCoroutine("waitSec2");
    }

    IEnumerator waitSec2() {
        yield return new WaitForSeconds(1);
        Loading.Hide();
        transform.parent.gameObject.SetActive(false);
    } 
}
