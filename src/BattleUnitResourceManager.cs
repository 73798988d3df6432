/*
 * Holds unit sprite sheets for each color and picks one sprite from a color index, a unit graphic
 * and a frame index.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleUnitSpriteData
{
    public int colorIndex;
    public Sprite[] spriteArray;
}

public class BattleUnitResourceManager : XMonoObject
{
    public static BattleUnitResourceManager Current;

    /// <summary>
    /// The order of these values sets where each graphic's frames sit in spriteArray, so inserting
    /// a value shifts the frames of every later graphic.
    /// </summary>
    public enum UnitGraphicIdentifier
    {
        Infantry0,
        Infantry1,
        Infantry2,
        Vehicle0,
        Vehicle1,
        AntiAircraftArtillery0,
        SelfPropelledArtillery0,
        Tank0,
        Tank1,
        Artillery0,
        BattleRobot0,
        Aircraft0,
        Aircraft1,
        Helicopter,
    }

    public BattleUnitSpriteData[] spriteDataArray;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
    }

    public static int FrameCountPerUnit()
    {
        return 7;
    }

    /// <summary>
    /// Each color's array holds 7 frames per graphic in enum order. For example, Vehicle0 (value 3)
    /// at frame 2 is index 3*7+2 = 23. The lookup reads the static Current, not this instance.
    /// </summary>
    public Sprite GetSprite(int colorIndex, BattleUnitResourceManager.UnitGraphicIdentifier identifier, int frameIndex)
    {
        return Current.spriteDataArray[colorIndex].spriteArray[(int)identifier * FrameCountPerUnit() + frameIndex];
    }
}
