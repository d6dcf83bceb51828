/*
 * Exposes the last-awakened instance statically, along with three object references and a counter
 * that is zeroed on Awake.
 */
using UnityEngine;


public class ShowCheckVailText : MonoBehaviour
{

    public static ShowCheckVailText instance;

    public GameObject checkVailObj,checkVailTextTrue, checkVailTextFalse;
    public long checkLong;

    void Awake()
    {
        instance = this;
        checkLong = 0;
    }

}
