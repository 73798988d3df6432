/*
 * Axis-aligned 2D rectangle value type stored as a left-bottom corner plus a size, with edges,
 * corners and centre derived from those two fields. It can be built from numbers, vectors or a
 * Bounds, converted between world and screen space corner by corner, moved, scaled about its
 * centre, and tested for overlap or containment. Being a struct, every assignment copies it, so
 * mutating methods such as Move change only the variable they are called on.
 */
using UnityEngine;

public struct XRect2D : IXLogger
{
    public Vector2 leftBottom;
    public Vector2 size;

    /// <summary>
    /// Chaining to this() zeroes all fields first, which C# requires before a struct constructor
    /// may call an instance method like Set.
    /// </summary>
    public XRect2D(XRect2D rect) : this()
    {
        Set(rect);
    }

    public XRect2D(float x, float y, float width, float height) : this()
    {
        Set (x,y,width,height);
    }

    public XRect2D(Vector2 leftBottom, Vector2 size) : this()
    {
        Set(leftBottom, size);
    }
    
    public XRect2D(Bounds bounds) : this()
    {
        Set(bounds);
    }
    
    public float width {
        get { return size.x; }
    }

    public float height {
        get {
            return size.y;
        }
    }

    
    public static XRect2D Create(float left, float bottom, float width, float height)
    {
        XRect2D rect = new XRect2D ();
        rect.Set (left,bottom,width,height);
        return rect;
    }
    
    public static XRect2D Create(Bounds bounds)
    {
        XRect2D rect = new XRect2D ();
        rect.Set (bounds);
        
        return rect;
    }
    
    public void Set(float x, float y, float width, float height) {
        leftBottom.Set(x, y);
        size.Set(width, height);
    }
    
    public void Set(Vector2 leftBottom, Vector2 size) {
        Set(leftBottom.x, leftBottom.y, size.x, size.y);
    }
    
    public void Set(Bounds bounds) {
        // Casting to Vector2 keeps only x and y, so the bounds' depth is dropped.
        Set ((Vector2)bounds.min, (Vector2)bounds.size);
    }
    
    public void Set(XRect2D rect) {
        Set(rect.leftBottom, rect.size);
    }
    
    /// <summary>
    /// Resizing keeps leftBottom fixed, so the rectangle grows or shrinks on its right or top side.
    /// </summary>
    public void SetWidth(float width) {
        size = XVector2Helper.Create(width, size.y);
    }
    
    public void SetHeight(float height) {
        size = XVector2Helper.Create(size.x, height);
    }
    
    public void SetLeftBottomX(float x) {
        leftBottom = XVector2Helper.Create(x, leftBottom.y);
    }
    
    public void SetLeftBottomY(float y) {
        leftBottom = XVector2Helper.Create(leftBottom.x, y);
    }

    public Vector2 Center() {
        Vector2 center = leftBottom;
        // Example: leftBottom (1,2) and size (4,6) give centre (3,5).
        center += size * 0.5f;
        return center;
    }
    
    public Vector2 RightTop() {
        Vector2 rightTop = leftBottom;
        rightTop += size;
        return rightTop;
    }
    
    public float Left() {
        return leftBottom.x;
    }
    public float Right() {
        return leftBottom.x + size.x;
    }
    public float Top() {
        return leftBottom.y + size.y;
    }
    public float Bottom() {
        return leftBottom.y;
    }
    
    /// <summary>
    /// Converts the two corners separately and takes the new size as their difference, so any
    /// scaling between the spaces carries into the size.
    /// </summary>
    public XRect2D ToScreenCoodinate()
    {
        Vector2 left_bottom = XScreenCoordinate2D.WorldToScreenCoordinatePosition(leftBottom);
        Vector2 right_top = XScreenCoordinate2D.WorldToScreenCoordinatePosition(RightTop());
        
        XRect2D result = new XRect2D ();
        result.Set (left_bottom, right_top - left_bottom);
        return result;
    }
    
    public XRect2D ToWorldCoordinate()
    {
        Vector2 left_bottom = XScreenCoordinate2D.ScreenToWorldCoordinatePosition(leftBottom);
        Vector2 right_top = XScreenCoordinate2D.ScreenToWorldCoordinatePosition(RightTop());
        
        XRect2D result = new XRect2D ();
        result.Set (left_bottom, right_top - left_bottom);
        return result;
    }
    
    public void ConvertToScreenCoodinate() {
        Set(ToScreenCoodinate());
    }
    
    public void ConvertToWorldCoordinate() {
        Set(ToWorldCoordinate());
    }
    
    public void Log() {
        Debug.Log("Rect( left bottom" + leftBottom.ToString() +" ) , size"+ size.ToString() + " )");
    }

    public void Move(Vector2 moveAmount)
    {
        leftBottom.x += moveAmount.x;
        leftBottom.y += moveAmount.y;
    }

    public bool Collision(XRect2D rectToCheck)
    {
        // Strict comparisons mean rectangles that only share an edge do not collide: x spans 0..1
        // and 1..2 fail because Right 1 is not greater than Left 1.
        if (Left() < rectToCheck.Right() &&
            Right() > rectToCheck.Left() &&
            Bottom() < rectToCheck.Top() &&
            Top() > rectToCheck.Bottom())
        {
            return true;
        }
        
        return false;
    }

    public bool Include(Vector2 position)
    {
        // Unlike Collision, edges count as inside, so a point exactly on the border is included.
        // With a negative width, Right lies below Left and no point passes both x checks.
        if (Left() > position.x) {
            return false;
        }
        if (Right() < position.x) {
            return false;
        }
        
        if (Bottom() > position.y) {
            return false;
        }
        if (Top() < position.y) {
            return false;
        }
        
        return true;
    }

    public bool Include(Vector3 position)
    {
        // The z coordinate is dropped and ignored.
        return Include((Vector2)position);
    }

    public static XRect2D operator+(XRect2D rect, Vector2 pointAmount)
    {
        // Copies the struct so the operand is left unchanged.
        XRect2D result = rect;
        result.Move(pointAmount);
        
        return result;
    }
    
    /// <summary>
    /// Scales the size about the centre, which stays where it was. For example, (2,2) with size
    /// (2,2) scaled by 2 gives left-bottom (1,1) and size (4,4).
    /// </summary>
    public static XRect2D operator*(XRect2D rect, float scale)
    {
        XRect2D result = new XRect2D ();
        result.Set (rect.leftBottom - rect.size * ((scale - 1) / 2.0f), rect.size*scale);
        return result;
    }
    
    public static XRect2D operator*(XRect2D rect, Vector2 scale)
    {
        XRect2D result = new XRect2D ();
        // Same centre-keeping scale as the scalar form but per axis, using the product from
        // Multiply.
        result.Set (rect.leftBottom - rect.size.Multiply ((scale - Vector2.one) / 2), rect.size.Multiply (scale));
        return result;
    }
}
