/*
 * A popup that shows a room's host name and its other players' names, then activates itself.
 */
using SimpleJSON;
using UnityEngine;
using DarkTonic.MasterAudio;

public class MjShowPlayer : MBehaviour
{
    public UILabel host;
    public UILabel players;

    public void Setup(string _host, string _players)
    {
        host.text = _host;
        players.text = _players;

        SetActive(true);
    }

}
