/*
 * UI base object that makes sure a RectTransform exists on awake. It then sets the anchored
 * position and local scale from the helpers with 0 and 1.
 */
using UnityEngine;

public class XMonoUIObject : XMonoObject
{
    public RectTransform rectTransform {get; private set;}
    protected override void OnAwake()
    {
        base.OnAwake();
        
        this.rectTransform = this.gameObject.GetComponent<RectTransform>();
        if (this.rectTransform == null)
        {
            this.rectTransform = this.gameObject.AddComponent<RectTransform>();
        }

        this.rectTransform.anchoredPosition = XVector2Helper.Create(0f);
        this.rectTransform.localScale = XVector3Helper.Create(1f);
    }
}
