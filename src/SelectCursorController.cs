/*
 * Animates one tile-sized cursor image by cycling through its sprites at a fixed time per frame.
 * OnAwake adds the Image, centers the anchors and pivot, sizes the cursor to one tile and turns
 * off raycast blocking. Prepare sets the tile, type, sprites and frame time and restarts the
 * animation.
 */
using UnityEngine;

public class SelectCursorController :  XMonoObject
{
    public Sprite[] spriteArray;
    public SelectCursorManager.Type type { get; private set; }
    public UnityEngine.UI.Image image { get; private set; }
    public RectTransform rectTransform { get; private set; }

    private float runTime;
    private float animationTimePerFrame = 1.0f;
    public TileController tileController;

    protected override void OnAwake()
    {
        base.OnAwake();
        image = this.gameObject.AddComponent<UnityEngine.UI.Image>();
        rectTransform = this.gameObject.GetComponent<UnityEngine.RectTransform>();
        rectTransform.anchorMin = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.anchorMax = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.pivot = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.sizeDelta = MapController.TileSize();

        // SelectCursor cannot be blocks.
        CanvasGroup canvasGroup = this.gameObject.AddComponent<CanvasGroup>();
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }

    public void Prepare(TileController tileController, SelectCursorManager.Type type, Sprite[] spriteArray, float animationTimePerFrame)
    {
        this.tileController = tileController;
        this.type = type;
        this.spriteArray = spriteArray;
        runTime = 0.0f;
        this.animationTimePerFrame = animationTimePerFrame;
        // Attack-possible cursors are drawn at 90% scale; every other type is drawn at full size.
        if (type == SelectCursorManager.Type.AttackPossible)
        {
            rectTransform.localScale = XVector2Helper.Create(0.9f, 0.9f);
        }
        else
        {
            rectTransform.localScale = XVector2Helper.Create(1.0f, 1.0f);
        }

        UpdateData();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        runTime += Time.deltaTime;
        UpdateData();
    }

    /// <summary>
    /// Requires a non-empty sprite array and a positive frame time. runTime is wrapped into one
    /// cycle first: 4 sprites at 0.2 s make a 0.8 s cycle, so 0.9 wraps to 0.1, and 0.1 / 0.2 gives
    /// index 0.
    /// </summary>
    private void UpdateData()
    {
        while (runTime >= spriteArray.Length * animationTimePerFrame)
        {
            runTime -= spriteArray.Length * animationTimePerFrame;
        }

        int index = (int)(runTime / animationTimePerFrame);

        image.sprite = spriteArray[index];
    }
}
