/*
 * Marks selection, movement and attack options by placing animated cursors over map tiles, using a
 * pool of SelectCursorController objects. Generate takes an inactive cursor from the pool, or
 * creates one under this object. It then prepares the cursor with the sprite set for the type at
 * 0.2 s per frame and positions it over the tile. The Close overloads deactivate cursors (all of
 * them, by type, or by tile) but keep them in the pool. OnStart attaches the manager to the map
 * and zeroes its position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectCursorManager : XMonoObject
{
    public enum Type { Selected, MovePossible, AttackPossible, AttackTarget }

    public Sprite[] cursorSpriteSelectedArray;
    public Sprite[] cursorSpriteAttackTargetArray;
    public Sprite[] cursorSpriteAttackPossibleArray;
    public Sprite[] cursorSpriteMovePossibleArray;

    public static SelectCursorManager Current;

    /// <summary>
    /// Cursors are added but never removed; inactive entries are the free slots that
    /// EmptyController hands out.
    /// </summary>
    private List<SelectCursorController> cursorControllerList;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        cursorControllerList = new List<SelectCursorController>();
    }

    protected override void OnStart()
    {
        base.OnStart();
        AttachTo(MapController.Current);
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0.0f, 0.0f);
    }

    /// <summary>
    /// A tile that appears twice in the list gets two cursors.
    /// </summary>
    public void Generate(Type type, List<BattleUnitController> battleUnitControllerList)
    {
        foreach (BattleUnitController battleUnitController in battleUnitControllerList)
        {
            Generate(type, battleUnitController.TileController());
        }
    }

    public void Generate(Type type, List<TileController> tileControllerList)
    {
        foreach (TileController tileController in tileControllerList)
        {
            Generate(type, tileController);
        }
    }

    public void Generate(Type type, TileController tileController)
    {
        SelectCursorController controller = EmptyController();
        controller.Active(true);

        switch (type)
        {
            case Type.Selected:
                controller.Prepare(tileController, type, cursorSpriteSelectedArray, 0.2f);
                break;
            case Type.MovePossible:
                controller.Prepare(tileController, type, cursorSpriteMovePossibleArray, 0.2f);
                break;
            case Type.AttackPossible:
                controller.Prepare(tileController, type, cursorSpriteAttackPossibleArray, 0.2f);
                break;
            case Type.AttackTarget:
                controller.Prepare(tileController, type, cursorSpriteAttackTargetArray, 0.2f);
                break;
        }

        // The cursor is offset from the tile's anchoredPosition by half a tile, plus 2 units. For
        // example, if TileSize were 32x32, a tile at (64,64) would put the cursor at (50,50).
        controller.rectTransform.anchoredPosition = tileController.rectTransform.anchoredPosition - MapController.TileSize() / 2
            + XVector2Helper.Create(2, 2);
    }

    public void Close()
    {
        foreach (SelectCursorController controller in cursorControllerList)
        {
            if (controller.Active())
            {
                controller.Active(false);
            }
        }
    }

    public void Close(Type type)
    {
        foreach (SelectCursorController controller in cursorControllerList)
        {
            if (controller.Active() && controller.type == type)
            {
                controller.Active(false);
            }
        }
    }

    /// <summary>
    /// Stops at the first matching cursor, so when several cursors share a tile, each call closes
    /// only one of them.
    /// </summary>
    public void Close(TileController tileController)
    {
        foreach (SelectCursorController controller in cursorControllerList)
        {
            if (controller.Active() && controller.tileController == tileController)
            {
                controller.Active(false);
                break;
            }
        }
    }

    /// <summary>
    /// Generate activates the returned cursor immediately, so the next call will not return the
    /// same one.
    /// </summary>
    private SelectCursorController EmptyController()
    {
        foreach (SelectCursorController cursorController in cursorControllerList)
        {
            if (!cursorController.Active())
            {
                return cursorController;
            }
        }

        SelectCursorController newController = XGameObjectHelper.NewObjectWithComponentTypeOf<SelectCursorController>();
        newController.AttachTo(this);
        // The scale is reset to 1 here; Prepare then sets the scale for the cursor's type.
        newController.rectTransform.localScale = XVector2Helper.Create(1.0f);
        cursorControllerList.Add(newController);
        return newController;
    }
}
