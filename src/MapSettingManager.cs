using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Carries play settings across scenes; it starts in Develop until Reset is called.
/// </summary>
public class MapSettingManager : XSingletonMonoObject<MapSettingManager>
{
    public enum PlaySource
    {
        NewGame,
        LoadGame,
        Develop,
    }

    /// <summary>
    /// ScenePlayManager compares a unit's owner with this: the value of NationController.Player.AI,
    /// so the human's own idle unit can act and an AI unit only deselects.
    /// </summary>
    public const int HumanPlayerNum = 0;

    public PlaySource playSource;
    public string mapFileName;

    public int humanPlayerColorIndex;

    public Dictionary<int, int> nationIdentifierDictionary;

    protected override void OnAwake()
    {
        base.OnAwake();
        nationIdentifierDictionary = new Dictionary<int, int>();
        playSource = PlaySource.Develop;
    }

    public void Reset(PlaySource playSource)
    {
        this.playSource = playSource;

        // Keeps the same dictionary instance, so holders of a reference see it cleared.
        nationIdentifierDictionary.Clear();
    }
}
