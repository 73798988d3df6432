/*
 * Keeps a pool of flag controllers under the map and places flags on tiles. Generate takes the
 * first inactive controller from the pool, or makes and keeps a new one, then activates and
 * positions it. Both Close overloads only deactivate flags, so later Generate calls reuse them.
 * Current holds the most recently awakened manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class NationFlagManager : XMonoObject
{
    public static NationFlagManager Current;
    List<NationFlagController> controllerList;
    protected override void OnAwake()
    {
        base.OnAwake();
        NationFlagManager.Current = this;
        this.controllerList = new List<NationFlagController>();
    }
    protected override void OnStart()
    {
        base.OnStart();
        // The manager sits under the map at its origin, so the tile anchored positions copied in
        // Generate line up with the tiles.
        this.AttachTo(MapController.Current);
        this.GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0, 0);
    }
    public void Generate(TileController tileController, Sprite flagSprite)
    {
        NationFlagController controller = this.EmptyController();
        {
            controller.Active(true);
            controller.Prepare(tileController, flagSprite);
            // A tile at (100, 100) with tile size (64, 64) gives 100 − 32 + 2 = 70, so the flag
            // sits at (70, 70).
            controller.rectTransform.anchoredPosition = tileController.rectTransform.anchoredPosition - MapController.TileSize() / 2 +
                      XVector2Helper.Create(2, 2);
        }
    }
    public void Close()
    {
        foreach (NationFlagController controller in this.controllerList)
        {
            if (controller.Active())
            {
                controller.Active(false);
            }
        }
    }
    /// <summary>
    /// Deactivates only the first active flag found on the given tile, because the break stops the
    /// search there.
    /// </summary>
    public void Close(TileController tileController)
    {
        foreach (NationFlagController controller in this.controllerList)
        {
            if (controller.Active() && controller.tileController == tileController)
            {
                controller.Active(false);
                break;
            }
        }
    }
    NationFlagController EmptyController()
    {
        foreach (NationFlagController controller in this.controllerList)
        {
            if (!controller.Active())
            {
                return controller;
            }
        }
        // With no free controller the pool grows by one, and the list is only ever added to.
        NationFlagController newController = XGameObjectHelper.NewObjectWithComponentTypeOf<NationFlagController>();
        newController.AttachTo(this);
        {
            newController.rectTransform.localScale = XVector2Helper.Create(1.0f);
        }
        this.controllerList.Add(newController);
        return newController;
    }
}
