/*
 * Draws a straight line on a canvas by stretching an Image that uses the white-line sprite. The
 * line's width is the distance between its two points and its height is the line width, rotated to
 * the direction between the points. The pivot setting decides whether the line is placed by its
 * midpoint or by its begin corner. The manager creates and initializes lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class XCanvasPrimitiveBase : XMonoObject {
    protected RectTransform rectTransform;
}

public class XCanvasPrimitiveLine : XCanvasPrimitiveBase {
    enum Pivot {
        Center,
        LeftBottom
    }

    private Image       image;

    private float       lineWidth;

    private Vector2     positionBegin;
    private Vector2     positionEnd;

    private Pivot       pivot;

    // XMonoObject
    protected override void OnAwake() {
        // Sets the defaults used before any setter is called: width 1 and a centered pivot.
        base.OnAwake();

        lineWidth = 1.0f;
        pivot = Pivot.Center;
    }

    // Public
    public void Initialize(Transform parentTransform) {
        // Add rect
        rectTransform = gameObject.AddComponent<RectTransform>();

        // Initialize must run before the other setters, because rectTransform and image are only
        // assigned here.
        rectTransform.SetParent(parentTransform);
        rectTransform.localScale = XVector2Helper.Create(1.0f);

        // Add image
        image = gameObject.AddComponent<Image>();
        image.sprite = XLibraryResourceHoler.Current.whiteLine;

        // Initialize
        SetPivotCenter();
    }

    public void Position(Vector2 positionBegin, Vector2 positionEnd) {
        this.positionBegin = positionBegin;
        this.positionEnd = positionEnd;

        // UpdatePosition overrides this anchoredPosition according to the pivot. Example: begin
        // (0,0) and end (10,0) give a size of (10, lineWidth) and, with a centered pivot, a
        // position of (5,0).
        rectTransform.anchoredPosition = positionBegin;
        rectTransform.sizeDelta = XVector2Helper.Create((positionEnd - positionBegin).magnitude, lineWidth);
        rectTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, positionBegin.DirectionVector(positionEnd).Angle());

        UpdatePosition();
    }

	public void LineWidth(float lineWidth) {
        this.lineWidth = lineWidth;
		// Keeps the current length and replaces only the thickness.
		rectTransform.sizeDelta = XVector2Helper.Create(rectTransform.sizeDelta.x, lineWidth);
	}

    public void Color(Color color) {
        image.color = color;
    }

    public void SetPivotCenter() {
        rectTransform.anchorMin = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.anchorMax = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.pivot = XVector2Helper.Create(0.5f, 0.5f);

        pivot = Pivot.Center;

        // With a centered pivot the line rotates around its midpoint, so both ends land on the
        // given points.
        UpdatePosition();
    }

	public void SetPivotLeftBottom() {
		rectTransform.anchorMin = XVector2Helper.Create(0.0f, 0.0f);
		rectTransform.anchorMax = XVector2Helper.Create(0.0f, 0.0f);
		rectTransform.pivot = XVector2Helper.Create(0.0f, 0.0f);

        pivot = Pivot.LeftBottom;

        UpdatePosition();
	}

	/// <summary>
	/// The center case uses the midpoint of begin and end; the bottom-left case uses begin itself.
	/// </summary>
	private void UpdatePosition() {
		if(pivot == Pivot.Center) {
			rectTransform.anchoredPosition = positionBegin + (positionEnd - positionBegin) / 2.0f;
		}
		else if(pivot == Pivot.LeftBottom) {
            rectTransform.anchoredPosition = positionBegin;
		}
	}
}

public class XCanvasPrimitiveLineManager : XSingletonMonoObject<XCanvasPrimitiveLineManager> {
    // Public
    public XCanvasPrimitiveLine Create(Transform parentTransform) {
        XCanvasPrimitiveLine     newObject = XGameObjectHelper.NewObjectWithComponentTypeOf<XCanvasPrimitiveLine>();

        newObject.Initialize(parentTransform);

        return newObject;
    }

	/// <summary>
	/// Sets the width after the position, which replaces only the thickness and leaves the computed
	/// length unchanged.
	/// </summary>
	public XCanvasPrimitiveLine Create(Transform parentTransform, Vector2 positionBegin, Vector2 positionEnd, Color color, float lineWidth) {
        XCanvasPrimitiveLine     newObject = Create(parentTransform);

		newObject.Position(positionBegin, positionEnd);
		newObject.Color(color);
		newObject.LineWidth(lineWidth);

		return newObject;
	}
}
