/*
 * Hands its playerCount to the map selection screen when clicked.
 */
using UnityEngine;

public class PlayerCountButtonController : XMonoObject
{
    public int playerCount;
    public void OnClicked()
    {
        SceneSelectMapManager.Current.PlayerCountButtonClicked(this);
    }
}
