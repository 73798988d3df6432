/*
 * Shows one flag sprite as a UI image sized to a map tile and remembers which tile it marks.
 * OnAwake builds the image, layout and rectTransform, so those exist before Prepare assigns the
 * tile and sprite.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class NationFlagController : XMonoObject
{
    private UnityEngine.UI.Image image;
    public Sprite flagSprite;
    public TileController tileController;
    protected override void OnAwake()
    {
        base.OnAwake();
        image = this.gameObject.AddComponent<UnityEngine.UI.Image>();
        this.rectTransform = this.gameObject.GetComponent<RectTransform>();
        rectTransform.anchorMin = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.anchorMax = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.pivot = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.sizeDelta = MapController.TileSize();
        CanvasGroup canvasGroup = this.gameObject.AddComponent<CanvasGroup>();
        // With blocksRaycasts off, pointer clicks pass through the flag to whatever lies beneath
        // it.
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    public void Prepare(TileController tileController, Sprite flagSprite)
    {
        this.tileController = tileController;
        this.flagSprite = flagSprite;
        // Each Prepare call resets the scale to 1 before the sprite is shown.
        rectTransform.localScale = XVector2Helper.Create(1, 1);
        UpdateData();
    }
    void UpdateData()
    {
        image.sprite = flagSprite;
    }
    public RectTransform rectTransform { get; private set; }
}
